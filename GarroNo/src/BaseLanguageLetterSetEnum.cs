/*
 * Six letter set kinds, numbered 0 to 5 in declared order.
 */
namespace GarroNo
{
	public enum BaseLanguageLetterSetEnum
	{
		BLLS_Alphabet,
		BLLS_Prefixes,
		BLLS_Suffixes,
		BLLS_IgnorableLetters,
		BLLS_SubscriptAlphabet,
		BLLS_SuperscriptAlphabet
	}
}
