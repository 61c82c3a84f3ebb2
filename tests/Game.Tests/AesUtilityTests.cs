using System;
using System.IO;
using System.Reflection;
using Xunit;

// The AES file utility, run through its own Main as `dotnet run --project src -- in out` does.
public class AesUtilityTests
{
	static int RunMain(params string[] args)
	{
		MethodInfo main = typeof(AESEncryptionUtility).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		return (int)main.Invoke(null, new object[] { args });
	}

	[Fact]
	public void EncryptsAFileAndDecryptsItBack()
	{
		string dir = Directory.CreateTempSubdirectory("aes").FullName;
		string old = Environment.CurrentDirectory;
		try
		{
			Environment.CurrentDirectory = dir;
			File.WriteAllText("in.txt", "coins=1200\nplane=65541\n");

			Assert.Equal(0, RunMain("in.txt", "out.bin"));

			Assert.NotEqual(File.ReadAllBytes("in.txt"), File.ReadAllBytes("out.bin"));
			Assert.Equal(File.ReadAllText("in.txt"), File.ReadAllText("_decryptedin.txt"));

			// A shorter second run replaces the longer outputs of the first, not writes over them in part.
			File.WriteAllText("in.txt", "coins=1\n");
			Assert.Equal(0, RunMain("in.txt", "out.bin"));
			Assert.Equal(16, new FileInfo("out.bin").Length);
			Assert.Equal("coins=1\n", File.ReadAllText("_decryptedin.txt"));
		}
		finally
		{
			Environment.CurrentDirectory = old;
		}
	}

	[Fact]
	public void TooFewArgumentsPrintUsageAndReturnOne()
	{
		TextWriter old = Console.Out;
		var output = new StringWriter();
		try
		{
			Console.SetOut(output);
			Assert.Equal(1, RunMain("only-one"));
		}
		finally
		{
			Console.SetOut(old);
		}
		Assert.Contains("Usage: AESEncryptionUtility infile outFile", output.ToString());
	}
}
