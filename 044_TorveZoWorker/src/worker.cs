/*
 * Holds a static core instance, separate from the one Program creates.
 */
namespace TorveZoWorker
{
    class worker
    {
        public static RenlaZo.Core core = new RenlaZo.Core();
    }
}
