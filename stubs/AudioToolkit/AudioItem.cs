// Stand-in for the audio toolkit: AudioItem, the settings of one audio ID.
public class AudioItem
{
	public string Name;
	public AudioPickSubItemMode SubItemPickMode = AudioPickSubItemMode.RandomNotSameTwice;
}
