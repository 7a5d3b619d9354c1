/*
 * Declares a value type with one 16-bit field and two byte fields.
 */
using System;

namespace Mibelix.Banco.Chipcard
{
    public struct _PIN_PROPERTIES_STRUCTURE
    {
        public UInt16 wLcdLayout;
        public Byte bEntryValidationCondition;
        public Byte bTimeOut2;
    }

}
