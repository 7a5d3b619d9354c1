namespace Mibelix.Banco.Db
{
    /// <summary>
    /// Spaltentypen, die RecordSet.GetTyp liefert (1 Zahl, 2 Ja/Nein, 3 Datum, sonst Text)
    /// </summary>
    public enum col_Types
    {
        sdc_error = -1,
        sdc_string = 0,
        sdc_integer = 1,
        sdc_boolean = 2,
        sdc_time = 3
    }
}
