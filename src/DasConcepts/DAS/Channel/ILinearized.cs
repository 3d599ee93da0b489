/*
 * Contract for objects exposing a read-write LinearizationFormula that turns millivolt readings
 * into engineering units.
 */
using RALMEDEX.DAS.Concepts.DAS.Channel;
using exe = RALMEDEX.Utilities.Exceptional;

namespace RALMEDEX.DAS.Concepts.DAS.Channel
{
    public interface ILinearized
    {
        LinearizationFormula LinearizationFormula
        {
            get;
            set;
        }
    }
}
