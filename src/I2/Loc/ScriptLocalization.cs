/*
 * Static shortcuts to LocalizationManager.GetTermTranslation; the shorter overloads pass FixForRTL
 * false and maxLineLengthForRTL 0, so all three reach one lookup.
 */
using UnityEngine;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
        public static string Get(string Term)
        {
            return ScriptLocalization.Get(Term, false, 0);
        }

        public static string Get(string Term, bool FixForRTL)
        {
            return ScriptLocalization.Get(Term, FixForRTL, 0);
        }

        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL);
        }
    }
}
