/// <summary>Marks a class whose names the build's obfuscation step is to cover.</summary>
public interface IObfuscatorInclude
{
}
