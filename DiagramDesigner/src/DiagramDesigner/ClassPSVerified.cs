/*
 * Checks the expression and variable properties of a designer item for PowerShell syntax errors
 * and, when a setting is on, for text that looks like a bare word. It reports the result to
 * App.MainModel.PSVerifiedEnd on the UI thread. A property fails if either check fails, and the
 * names of all failing properties are joined with commas. Errors inside the checks count as
 * failure, while errors outside them are swallowed with no report.
 */
using DiagramDesigner.Functionality;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management.Automation;
using ToolboxDesigner.Core;

namespace DiagramDesigner
{
    public class ClassPSVerified
    {
        /// <summary>
        /// Created on the first Verify call and reused after that.
        /// </summary>
        private ClassRefactoringExpression cRefactoringExpression;
        internal void Verify(DesignerItem designerItem)
        {
            try
            {
                if (cRefactoringExpression == null)
                    cRefactoringExpression = new ClassRefactoringExpression();

                ToolboxItemSettings tis = designerItem.Content as ToolboxItemSettings;
                // Items whose content is not ToolboxItemSettings get no PSVerifiedEnd call at all.
                if (tis == null)
                    return;
                List<string> ErrorPropertyNames= new List<string>();
                foreach (Property p in tis.Properties)
                {
                    // The type match ignores case and treats a null type as empty, so properties
                    // without a type are skipped.
                    var typeL = (p.Type ?? "").ToLower();
                    if (typeL == "expression" || typeL == "variable")
                    {
                        if(!VerifyPSParser(p) || !VerifyStrictValidation(p))
                            ErrorPropertyNames.Add(p.Name);
                    }
                }
                
                try
                {
                    if (ErrorPropertyNames.Count > 0)
                        Avalonia.Threading.Dispatcher.UIThread.Invoke(() => {
                            App.MainModel.PSVerifiedEnd(false, designerItem.ID, string.Join(",", ErrorPropertyNames));
                        });
                    else
                        Avalonia.Threading.Dispatcher.UIThread.Invoke(() => {
                            App.MainModel.PSVerifiedEnd(true, designerItem.ID, "");
                        });
                }
                catch { }
            }
            catch( Exception ex)
            {
            }
        }

        /// <summary>
        /// Rejects only text that has no quote of either kind, starts with a letter, and contains
        /// neither "(" nor "-". For example, abc scores four and fails, while $abc does not start
        /// with a letter, scores three and passes. It passes when the setting is off or the value
        /// is empty, and any exception counts as failure.
        /// </summary>
        private bool VerifyStrictValidation(Property prop)
        {
            
            try
            {
                if (!DiagramDesigner.Infrastructure.Settings.Instance.StrictValidationExpressions)
                    return true;//нет жёсткой проверки
                string expression = prop.Value ?? "";
                if (expression.IsEmpty())
                    return true;

                int someTextInString = 0;
                //жесткая проверка 

                if (!expression.Contains("\"") && !expression.Contains("'"))//строковая одиночная или парная кавычки
                    someTextInString++;
                if (char.IsLetter(expression[0]))
                    someTextInString++;
                if (!expression.Contains("("))
                    someTextInString++;
                if (!expression.Contains("-"))
                    someTextInString++;


                if (someTextInString == 4)//если нет скобки, нет тире и нет кавычек парных
                {
                    return false;
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Tokenizes the value after ClassRefactoringExpression.Refactoring and passes only when
        /// the parser reports no errors. An exception, including a null error collection, counts as
        /// failure.
        /// </summary>
        private bool VerifyPSParser(Property p)
        {
            try
            {
                Collection<PSParseError>? errors;
                var t = PSParser.Tokenize(cRefactoringExpression.Refactoring(p.Value), out errors);
                if (errors.Count==0)
                    return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
