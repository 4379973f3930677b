/*
 * Declares an empty class whose parameterless constructor does nothing, so instances hold no state
 * or behavior.
 */
using Harmony.Common;
using System.Security.Cryptography;

namespace Harmony.Desktop
{
    public class BentleyPwResource
    {
        public BentleyPwResource()
        {

        }
    }
}
