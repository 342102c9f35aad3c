/*
 * Restricts an NGUI input to ASCII letters, digits, underscore, dot and hyphen by hooking a
 * validator in Start.
 */
using UnityEngine;

public class LoginInput : UIInput
{
	void Start()
	{
		onValidate += ValidateIt;
	}

	/// <summary>
	/// Every other character, including spaces and non-ASCII letters, maps to the zero character.
	/// </summary>
	char ValidateIt(string currentState, int caretPosition, char charToInsert)
	{
		if (charToInsert >= 'A' && charToInsert <= 'Z') return charToInsert;
		if (charToInsert >= 'a' && charToInsert <= 'z') return charToInsert;
		if (charToInsert >= '0' && charToInsert <= '9') return charToInsert;
		if (charToInsert == '_') return charToInsert;
		if (charToInsert == '.') return charToInsert;
		if (charToInsert == '-') return charToInsert;
		return (char) 0;
	}
}
