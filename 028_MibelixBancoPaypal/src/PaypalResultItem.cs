/*
 * Holds one result record as plain string properties that any caller can read but only code in the
 * same assembly can set, together with one hidden date value.
 */
using System;

namespace Mibelix.Banco.Paypal {
    public class PaypalResultItem {

        /// <summary>
        /// Every value, amounts included, is kept as a String, so any parsing into numbers or dates
        /// is left to whoever reads the object.
        /// </summary>
        public String Betrag {
            get;
            internal set;
        }



        public String NettoBetrag {
            get;
            internal set;
        }



        public String Gebuehr {
            get;
            internal set;
        }



        public String Waehrung {
            get;
            internal set;
        }



        public String BuchungsDatum {
            get;
            internal set;
        }



        public String Name {
            get;
            internal set;
        }



        public String Email {
            get;
            internal set;
        }



        public String BuchungsId {
            get;
            internal set;
        }



        public String Typ {
            get;
            internal set;
        }



        public String Status {
            get;
            internal set;
        }



        /// <summary>
        /// The three error properties sit on the same object as the booking values, so a single
        /// item can carry error details alongside them.
        /// </summary>
        public String ErrorCode {
            get;
            internal set;
        }



        public String ErrorShortMessage {
            get;
            internal set;
        }



        public String ErrorLongMessage {
            get;
            internal set;
        }



        public String PaypalTimestamp {
            get;
            internal set;
        }



        /// <summary>
        /// Unlike the string properties, both getter and setter are internal, so callers outside
        /// the assembly never see it; being a DateTime it holds DateTime.MinValue until set.
        /// </summary>
        internal DateTime Date {
            get;
            set;
        }
    }
}
