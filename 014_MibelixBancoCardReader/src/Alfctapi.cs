/*
 * Static wrappers that pass driver loading, freeing, CT_init and CT_close straight through to
 * CtApiTreiber.
 */
using Mibelix.Banco.Chipcard;

namespace Mibelix.Banco.CardReader
{
   /// <summary>
   /// Der jeweils geladene CT-API-Treiber eines Herstellers (ct*.dll), über die Treiberschicht.
   /// </summary>
   public static class Alfctapi
   {
      public static bool LoadCTAPITreiber(string sDll)
      {
         return CtApiTreiber.Load(sDll);
      }

      public static void FreeCTAPITreiber()
      {
         CtApiTreiber.Free();
      }

      /// <summary>
      /// The sbyte is the result code from CtApiTreiber, returned unchanged.
      /// </summary>
      public static sbyte CT_init(ushort ctn, ushort pn)
      {
         return CtApiTreiber.CT_init(ctn, pn);
      }

      public static sbyte CT_close(ushort ctn)
      {
         return CtApiTreiber.CT_close(ctn);
      }
   }
}
