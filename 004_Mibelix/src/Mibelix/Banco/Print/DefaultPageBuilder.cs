/*
 * Page builder that exposes the shared Global.Fonts table and gives subclasses a per-page hook,
 * which returns true by default.
 */
using System.Collections.Generic;
using Mibelix.Banco.Print.Drawing;

namespace Mibelix.Banco.Print
{
    internal class DefaultPageBuilder : BasePageBuilder
    {
        public Dictionary<eFont, System.Drawing.Font> Fonts {
            get {return Global.Fonts;}
        }

        protected virtual bool CreatePage(DrawPage p)
        {
            return true;
        }


    }
}
