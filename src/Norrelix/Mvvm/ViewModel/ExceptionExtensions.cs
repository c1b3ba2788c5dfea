/*
 * Builds a readable text dump of an exception and its inner exceptions. For each exception it
 * writes the message and the stack trace, then recurses into InnerException with a level one
 * higher.
 */
using System;
using System.Text;

namespace Norrelix.Mvvm.ViewModel
{
	public static class ExceptionExtensions
    {
        public static string ToStringRecursive(this Exception ex, int exeptionLevel =0)
        {
            StringBuilder result = new StringBuilder();
            // A null exception gives an empty string, so the chain ends with an empty "Inner
            // Exception n:" section.
            if (ex != null)
            {
                result.AppendLine("Exception:");
                result.AppendLine(ex.Message);
                result.AppendLine();
                result.AppendLine("StackTrace:");
                result.AppendLine(ex.StackTrace);
                result.AppendLine();
                // Levels 0 to 10 recurse. Level 11 still prints its own exception but then stops,
                // so at most twelve exceptions appear.
                if (exeptionLevel <= 10)
                {
                    result.AppendLine(string.Format("Inner Exception {0}:", exeptionLevel));
                    result.AppendLine(ToStringRecursive(ex.InnerException, exeptionLevel + 1));
                }
                else
                {
                    result.AppendLine(string.Format("MAXIMUM INNER EXCEPTION LEVEL REACHED!!!!!", exeptionLevel));
                }

              
            }

            return result.ToString();
        }
    }
}
