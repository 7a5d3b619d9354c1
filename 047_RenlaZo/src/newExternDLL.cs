/*
 * Holds externDLLData; its init does nothing and always reports success.
 */
namespace RenlaZo
{
    public class newExternDLL
    {
        public externDLLData dll;
        public bool externDLLInit()
        {
            return true;
        }

    }
}
