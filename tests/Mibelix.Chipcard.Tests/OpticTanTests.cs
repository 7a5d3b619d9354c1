using Mibelix.Banco.Chipcard;
using Xunit;

namespace Mibelix.Chipcard.Tests
{
    public class OpticTanTests
    {
        [Fact]
        public void V3_StartCodeOnly()
        {
            // data "021234" (BCD, 2 bytes), length 4 bytes incl. check byte,
            // Luhn over "1234": 1 + (2*2) + 3 + (4*2 -> 8) = 16 -> 4, XOR 0^4^0^2^1^2^3^4 = 2
            Assert.Equal("0402123442", new OpticTanV3("1234", "", "", 3).Code);
        }

        [Fact]
        public void V3_TextElementAndOddDigits()
        {
            // start "123" -> "02" + "123F", BDE1 "AB" -> "1" + "2" + "4142"
            // data "02123F" + "124142" = 12 chars -> 6 bytes +1 = "07"
            // Luhn over "123F" + "4142": positions 1,2,3,F,4,1,4,2
            //  even (plain digit-sum): 1, 3, 4, 4 -> 1+3+4+4 = 12
            //  odd (doubled, digit-sum): 2->4, F->30->3, 1->2, 2->4 -> 13 ; total 25 -> 5
            // XOR over "0702123F124142" = 0^7^0^2^1^2^3^F^1^2^4^1^4^2 = A
            Assert.Equal("0702123F1241425A", new OpticTanV3("123", "AB", "", 3).Code);
        }

        [Fact]
        public void V4_StartCodeWithControlByteAndAmount()
        {
            // start "1234": length byte 128+2 = "82", control "01", data "1234"
            // BDE1 "100" -> "F" fill: "100F", length byte 2 -> "02"
            // data "82011234" + "02100F" = 14 chars -> 7 bytes + 1 = "08"
            // Luhn over "011234" + "100F": 0,1,1,2,3,4,1,0,0,F
            //  even (digit-sum): 0,1,3,1,0 -> 5 ; odd doubled: 1->2,2->4,4->8,0->0,F->3 -> 17 ; 22 -> 8
            // XOR over "0882011234" + "02100F" -> 0^8^8^2^0^1^1^2^3^4^0^2^1^0^0^F = B
            var v4 = new OpticTanV4("1234", "100", "", "");
            Assert.Equal("088201123402100F8B", v4.Code);
            // a second read gives the same code, and the getters keep the plain elements
            Assert.Equal("088201123402100F8B", v4.Code);
            Assert.Equal("1234", v4.Startcode);
        }

        [Fact]
        public void V3_UmlautInTextElement()
        {
            // BDE1 "\u00C4" -> "1" + "1" + "C4" (ISO 8859-1), so the data matches its length nibble
            Assert.Equal("0602123411C438", new OpticTanV3("1234", "\u00C4", "", 3).Code);
        }

        [Fact]
        public void V3_TooLongElementThrows()
        {
            Assert.Throws<System.Exception>(() => new OpticTanV3("123456789", "", "", 3).Code);
        }
    }
}
