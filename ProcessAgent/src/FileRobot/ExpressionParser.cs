using System;
using System.Collections.Generic;
using System.Text;

namespace ProcessAgent.FileRobot
{
	/// <summary>
	/// Класс разбора строки выражения PowerShell
	/// </summary>
	public class ExpressionParser
	{
		/// <summary>
		/// Holds the whole expression; SBInd and SBCount mark the fragment last returned by Next,
		/// which Replace overwrites.
		/// </summary>
		private StringBuilder SB;
		private int SBInd;
		private int SBCount;

		public override string ToString()
		{
			return SB.ToString();
		}

		internal void Replace(string v1, string v2)
		{
			SB.Replace(v1, v2);
		}

		/// <summary>
		/// Замена найденного фрагмента выражения.
		/// </summary>
		/// <param name="expressionPS">Выводной фрагмент выражения</param>
		internal void Replace(string expressionPS)
		{
			// After a replacement SBCount is the new length, so the next call to Next continues
			// right after the inserted text.
			SB.Remove(SBInd, SBCount);
			SBCount = 0;

			SB.Insert(SBInd, expressionPS);
			SBCount = expressionPS.Length;
		}

		/// <summary>
		/// Сброс и установка выражения для разбора 
		/// </summary>
		/// <param name="fromExpression">Полное входное выражение от редактора</param>
		public void Reset(string fromExpression)
		{
			fromExpression = fromExpression ?? "";
			SB = new StringBuilder(fromExpression);
			SBInd = 0;
			SBCount = 0;
		}



		/// <summary>
		/// Returns the next run of name characters outside quotes, such as $var or a:b; quoted text
		/// and backtick escapes stay inside one fragment.
		/// </summary>
		internal bool Next(out string expression)
		{
			expression = null;
			try
			{
				//Оставили в запоминающей строке только найденную часть
				SBInd = SBInd + SBCount;
				SBCount = 0;

				//Переходим на следующую подстроку - разбираем формулу в редакторе, возвращая результат подстановки
				int startAllowedIndex = SBInd;
				int endAllowedIndex = 0;
				bool isOneQuote = false;
				bool isTwoQuote = false;

				int index;
				for (index = startAllowedIndex; index < SB.Length; index++)
				{
					char ch = SB[index];

					//Обработка исключений escape-последовательности одним символом
					if(ch == '`')
					{
						// A backtick skips the next character; for backtick, backslash, double
						// quote all three are skipped.
						if(index + 1 < SB.Length)
						{
							//Вложенный блок обработки кавычек
							if(SB[index+1] == '\\')
							{
								//Двойные кавычки в вложенном блоке начинают его
								if(index + 2 < SB.Length && SB[index+2] == '\"') index += 2;
							}
							else index++;
						}
						continue;
					}

					if(ch == '\'')
					{
						//Удвоенные Одинарные кавычки внутри строки задают одну кавычку
						if (index + 1 < SB.Length && SB[index + 1] == '\'') { index++; continue; }

						if(!isOneQuote && !isTwoQuote) { isOneQuote = true; continue; }

						if (isOneQuote) { isOneQuote = false; continue; }
					}
					
					if (ch == '\"')
					{
						//Удвоенные Двойные кавычки внутри строки в редакторе задают \" внутри кавычек
						if (index + 1 < SB.Length && SB[index + 1] == '\"') { index++; continue; }

						//Двойные кавычки вне кавычек с обычной строкой начинают блок кавычек с разбором escape-последовательностями
						if (!isOneQuote && !isTwoQuote) { isTwoQuote = true; continue; }

						//Двойные кавычки в блоке кавычек с разбором eswape закрывают блок кавычек
						if (isTwoQuote) { isTwoQuote = false; continue; }
					}

					// Letters, digits, _, :, $ and # form a fragment; any other character outside
					// quotes ends it.
					if (!Char.IsLetterOrDigit(ch) && ch != '_' && ch != ':' && ch != '$' && ch != '#' && !isOneQuote && !isTwoQuote)
					{
						endAllowedIndex = index;
						if (endAllowedIndex != startAllowedIndex) break;	//Найден фрагмент формулы, выходим

						startAllowedIndex = index + 1;	//Разделитель найден на первом символе, ищем фрагмент формулы дальше
					}

				}

				// A fragment that runs to the end of the text ends at SB.Length.
				if (index == SB.Length) endAllowedIndex = SB.Length;

				if (endAllowedIndex > startAllowedIndex)
				{
					SBInd = startAllowedIndex;
					SBCount = endAllowedIndex - startAllowedIndex;
					expression = SB.ToString(SBInd, SBCount);
					return true;
				}

				return false;
			}
			catch { return false; }
		} 

	}
}
