using System;
using System.Collections.Generic;
using System.Text;

namespace ProcessAgent.FileRobot
{
	/// <summary>
	/// Класс разбора строки выражения PowerShell, кавычки задаются двойными кавычками
	/// </summary>
	public class ExpressionParserTwoQuote
	{
		/// <summary>
		/// Unlike ExpressionParser, quote state is kept between calls, so a fragment can start
		/// inside double quotes opened by an earlier call.
		/// </summary>
		private StringBuilder SB;
		private int SBInd;
		private int SBCount;

		//Признак использования одинарных кавычек
		private bool IsOneQuote = false;

		//Признак использования двойных кавычек
		private bool IsTwoQuote = false;

		//Начало двойных кавычек
		private int TwoQuoteStart = 0;

		public override string ToString()
		{
			return SB.ToString();
		}

		/// <summary>
		/// Проверка на вложенность внутри блока подвыражения, который является необходимым блоком строки выражения
		/// </summary>
		/// <param name="index">Позиция кавычки конца строки в блоке двойных кавычек</param>
		/// <returns>true - кавычки найденного фрагмента являются частью блока подвыражения внутри блока двойных кавычек</returns>
		bool IsInSubexpression(int index)
		{
			int SubexpressionDepth = 0;
			for(int i = TwoQuoteStart+1; i < index; i++)
			{
				char ch = SB[i];
				if (ch == '`') { i++; continue; }
				if(ch == '$' && i+1 < index && SB[i+1] == '(') { SubexpressionDepth++; i++; continue; }
				if(ch == '(' && SubexpressionDepth > 0) { SubexpressionDepth++; continue; }
				if(ch == ')' && SubexpressionDepth > 0) { SubexpressionDepth--; continue; }
			}
			return SubexpressionDepth > 0;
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

			IsOneQuote = false;
			IsTwoQuote = false;
			TwoQuoteStart = 0;
		}



		/// <summary>
		/// Returns the next text between double quotes, or a name run inside them; text outside
		/// double quotes is skipped.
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

				for (int index = startAllowedIndex; index < SB.Length; index++)
				{
					char ch = SB[index];

					if (ch == '`') { index++; continue; }

					//Одинарные кавычки внутри двойных кавычек вне блока подвыражения являются разделителем
					if (ch == '\'' && (!IsTwoQuote || IsInSubexpression(index))) {
						//Удвоенные Одинарные кавычки внутри строки задают одну кавычку
						if (index + 1 < SB.Length && SB[index + 1] == '\'') { index++; continue; }

						if (!IsOneQuote && !IsTwoQuote) { IsOneQuote = true; continue; }

						if (IsOneQuote) { IsOneQuote = false; }
						continue;
					}

					if (ch == '\"')
					{
						//Удвоенные Двойные кавычки внутри строки в редакторе задают \" внутри кавычек
						if (index + 1 < SB.Length && SB[index + 1] == '\"') { index++; continue; }

						//Двойные кавычки вне кавычек с обычной строкой начинают блок кавычек с разбором escape-последовательностями
						if (!IsOneQuote && !IsTwoQuote) { IsTwoQuote = true; startAllowedIndex = index; TwoQuoteStart = index;  continue; }

						//Двойные кавычки в блоке кавычек с разбором eswape закрывают блок кавычек
						if (IsTwoQuote && index == startAllowedIndex) { IsTwoQuote = false; continue; }
						if (IsTwoQuote) { endAllowedIndex = index; break; }
					}

					if (!Char.IsLetterOrDigit(ch) && ch != '_' && ch != ':' && ch != '$' && ch != '#' && IsTwoQuote)
					{
						endAllowedIndex = index;
						if (endAllowedIndex != startAllowedIndex) break;    //Найден фрагмент формулы, выходим

						startAllowedIndex = index + 1;  //Разделитель найден на первом символе, ищем фрагмент формулы дальше
					}

				}

				if (endAllowedIndex > startAllowedIndex)
				{
					SBInd = startAllowedIndex;
					SBCount = endAllowedIndex - startAllowedIndex;
					expression = SB.ToString(SBInd, SBCount);

					//Корректируем выражение при совпадении нескольких кавычек как разделителей
					int indexStart = 0;
					for (int i = 0; i < expression.Length; i++) if (expression[i] == '\"') indexStart++; else break;

					int indexEnd = expression.Length - 1;
					while (indexEnd >= 0) if (expression[indexEnd] == '\"') indexEnd--; else break;

					if((indexStart != 0 && indexEnd > indexStart) || (indexEnd != expression.Length - 1 && indexEnd > indexStart))
					{
						startAllowedIndex = startAllowedIndex + indexStart;
						endAllowedIndex = endAllowedIndex - (expression.Length - 1 - indexEnd);

						SBInd = startAllowedIndex;
						SBCount = endAllowedIndex - startAllowedIndex;
						expression = SB.ToString(SBInd, SBCount);
					}

					return true;
				}

				return false;
			}
			catch { return false; }
		}

	}
}
