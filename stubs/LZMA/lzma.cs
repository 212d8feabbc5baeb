// Stand-in for the LZMA plug-in: lzma, which decodes a file of the LZMA SDK's LzmaUtil format with
// SharpCompress.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

// The plug-in's class name is lower-case.
#pragma warning disable CS8981

public static class lzma
{
	/// <summary>
	/// Decodes the source file into the target file. The source starts with 5 bytes of coder
	/// properties and the decoded size in 8 bytes (little-endian, -1 if unknown), then the data.
	/// </summary>
	public static void LzmaUtilDecode(string sourcePath, string targetPath)
	{
		using (FileStream input = File.OpenRead(sourcePath))
		using (FileStream output = File.Create(targetPath))
		{
			byte[] header = new byte[13];
			input.ReadExactly(header, 0, header.Length);
			byte[] properties = new byte[5];
			Array.Copy(header, properties, properties.Length);
			long outputSize = BitConverter.ToInt64(header, 5);
			using (LzmaStream decoder = new LzmaStream(properties, input, input.Length - header.Length, outputSize))
			{
				decoder.CopyTo(output);
			}
		}
	}
}
