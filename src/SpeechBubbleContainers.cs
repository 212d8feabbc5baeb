/// <summary>
/// Parent of the creatures' speech bubbles; it fades in and out like the mark container.
/// </summary>
public class SpeechBubbleContainers : CreatureMarkContainer
{
}
