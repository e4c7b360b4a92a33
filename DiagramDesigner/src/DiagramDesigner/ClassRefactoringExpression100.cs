/*
 * Splits text into quoted and unquoted runs: unquoted runs go through
 * ClassExpressionConsts.Processed, text inside single or double quotes is copied unchanged, and
 * the pieces are joined in their original order. Processed creates the ClassExpressionConsts on
 * first use and then calls RefactoringExpression.
 */
using MainHelpers;

namespace DiagramDesigner
{
    public class ClassRefactoringExpression100
    {
        /// <summary>
        /// Null until Processed runs. A direct RefactoringExpression call before then throws on the
        /// first unquoted run, and the catch returns its input unchanged.
        /// </summary>
        ClassExpressionConsts? ExpressionConsts;

        internal string Processed(string value)
        {
            ExpressionConsts ??= new ClassExpressionConsts();
            value = RefactoringExpression(value);
            return value;
        }

        /// <summary>
        /// Replace ExpressionConstList
        /// </summary>
        public string RefactoringExpression(string value)
        {
            string result = "";
            string expr = "";
            try
            {
                // Each counter only goes between 0 and 1. A single quote inside a double quoted
                // string is kept as text. Example: "a 'b" toggles only the double quote counter.
                int doubleQuote = 0;
                int single1Quote = 0;
                // Unquoted text is buffered in expr and flushed only when a quote opens or the
                // input ends. Example: x == "a" and y sends "x == " and " and y" to Processed and
                // copies "a" with its quotes as is; with an unclosed quote, the rest of the text
                // is copied unchanged.
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] is '"')
                    {
                        if (doubleQuote == 0)
                        {
                            doubleQuote++;
                            if (expr.Length > 0)
                            {
                                result += ExpressionConsts.Processed(expr);
                            }

                            result += value[i];
                            expr = "";
                        }
                        else
                        {
                            doubleQuote--;
                            result += value[i];
                        }
                    }
                    else if (value[i] is '\'' && doubleQuote == 0)
                    {
                        if (single1Quote == 0)
                        {
                            single1Quote++;
                            if (expr.Length > 0)
                            {
                                result += ExpressionConsts.Processed(expr);
                            }

                            result += value[i];
                            expr = "";
                        }
                        else
                        {
                            single1Quote--;
                            result += value[i];
                        }
                    }
                    else if (doubleQuote == 0 && single1Quote == 0)
                    {
                        expr += value[i];
                    }
                    else
                    {
                        result += value[i];
                    }
                }

                if (expr.Length > 0)
                {
                    result += ExpressionConsts.Processed(expr);
                }
            }
            catch
            {
                // Any exception discards the partial result.
                return value;
            }

            return result;
        }
    }
}
