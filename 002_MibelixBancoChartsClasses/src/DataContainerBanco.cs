using System.Collections.Generic;
using Mibelix.Banco.Charts.Classes;

namespace Mibelix.Banco.Charts.Main
{
    /// <summary>
    /// The data of one chart: its series, in the order they are added. UCBanco7Chart.showData
    /// draws them.
    /// </summary>
    public class DataContainerBanco
    {
        private List<DataItemBancoSeria> _serien = new List<DataItemBancoSeria>();

        public List<DataItemBancoSeria> Serien
        {
            get { return _serien; }
        }

        /// <summary>
        /// Creates a series with its legend text and ARGB colour; addDataSeria adds it.
        /// </summary>
        public DataItemBancoSeria createDataSeria(string text, int color)
        {
            DataItemBancoSeria seria = new DataItemBancoSeria();
            seria.Text = text;
            seria.Color = color;
            return seria;
        }

        public void addDataSeria(DataItemBancoSeria seria)
        {
            _serien.Add(seria);
        }
    }
}
