namespace PriveRel
{
    /// <summary>
    /// One order assigned to a transaction with the amounts booked on it. Each part is booked
    /// with its own type (exportForm.getArtZahlung): 0 payment, 1 dunning fee, 2 skonto, 3
    /// overpayment, 4 refund, 5 return-debit fee, 6 rounding difference, 7 return debit, 9 tax
    /// refund, 100 advance.
    /// </summary>
    public class buchungsDaten
    {
        public bestellungen bestellung;
        public bool zugeordnet;
        public int MatchValue;
        public string fWert = "0.00";
        public string fWertOrig = "0.00";
        public bool bGutschriftAuszahlung;
        public buchungsBetrag mahnkosten = new buchungsBetrag(1);
        public buchungSkonto skonto = new buchungSkonto();
        public buchungsBetrag ueberzahlung = new buchungsBetrag(3);
        public buchungsBetrag erstattung = new buchungsBetrag(4);
        public buchungBankruecklast bankruecklastkosten = new buchungBankruecklast();
        public buchungRundungsDifferenz rundungsDifferenz = new buchungRundungsDifferenz();
        public buchungsBetrag steuererstattung = new buchungsBetrag(9);
        public buchungsBetrag vorschussBuchung = new buchungsBetrag(100);
    }

    /// <summary>
    /// An amount ("0.00" for none) and the booking type it is written with.
    /// </summary>
    public class buchungsBetrag
    {
        public string fWert = "0.00";
        public int nTypeBuchung;

        public buchungsBetrag(int nTypeBuchung)
        {
            this.nTypeBuchung = nTypeBuchung;
        }
    }

    public class buchungSkonto : buchungsBetrag
    {
        /// <summary>
        /// Highest skonto the order allows.
        /// </summary>
        public double maxSkonto;
        /// <summary>
        /// Skonto worked out from the payment, as text.
        /// </summary>
        public string ausgerechnet;

        public buchungSkonto() : base(2)
        {
        }
    }

    public class buchungRundungsDifferenz : buchungsBetrag
    {
        public buchungRundungsDifferenz() : base(6)
        {
        }
    }

    /// <summary>
    /// Return-debit fee; ausbuchung is the written-off order amount of the return debit.
    /// </summary>
    public class buchungBankruecklast : buchungsBetrag
    {
        public buchungsBetrag ausbuchung = new buchungsBetrag(7);

        public buchungBankruecklast() : base(5)
        {
        }
    }
}
