/*
 * Defines a serializable exception whose constructors pass an optional message and inner exception
 * unchanged to Exception.
 */
using System;


namespace Mibelix.Banco.Controls.Helpers
{

    [Serializable()]
    public class ComRegistrationException :Exception
	{
        public ComRegistrationException()
            : base()
        {

        }

        public ComRegistrationException(string message, Exception inner)
            : base(message, inner)
        {

        }

	}

}
