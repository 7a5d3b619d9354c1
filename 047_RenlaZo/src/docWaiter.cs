/*
 * Holds two public flags, doc and weiter, with no behavior.
 */
using System;

namespace RenlaZo
{
    public class docWaiter
    {
        public Boolean doc;
        public Boolean weiter;
    }
}
