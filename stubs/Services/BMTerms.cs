// Stand-in for the terms-of-service dialog shown to Korean players: ShowTerms logs and counts as accepted,
// and IsTermsAgree tells whether that has happened.
using UnityEngine;

public static class BMTerms
{
	static bool agreed;

	public static bool IsTermsAgree() { return agreed; }

	public static void ShowTerms()
	{
		Debug.Log("BMTerms.ShowTerms accepted");
		agreed = true;
	}
}
