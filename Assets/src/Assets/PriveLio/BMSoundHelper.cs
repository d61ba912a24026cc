using System.Collections.Generic;

// Sound calls of the game. There is no audio device here: the helper keeps the playing background music's name
// and notes every effect clip asked for, so a run can be checked.
public static class BMSoundHelper
{
	public static string CurrentBGM;
	public static readonly List<string> Played = new List<string>();

	public static void Play(string clip, bool loop = false, float volume = 1f)
	{
		Played.Add(clip);
	}

	public static void PlayBGM(string clip, int channel = 0, bool loop = true, bool fade = true)
	{
		CurrentBGM = clip;
	}

	public static void StopBGM(int channel, bool fade)
	{
		CurrentBGM = null;
	}
}
