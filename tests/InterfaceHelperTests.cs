/*
 * Tests InterfaceHelper.CompareSharedAssemblies by compiling one C# source string into two
 * separate assemblies and comparing them. Identical builds must match, each edit to the public
 * surface must make the comparison return false, and a path with no file behind it must throw
 * FileNotFoundException.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace Tools.Tests
{
    public class InterfaceHelperTests
    {
        const string Source = "namespace Shared { public class Api { public int Count; public string Name(int id) { return null; } } }";

        /// <summary>
        /// Compiles the source into a temp file under its own assembly name.
        /// </summary>
        static string Compile(string source)
        {
            // The GUID keeps every compile's output path distinct, so two builds of the same
            // source never overwrite each other.
            string file = Path.Combine(Path.GetTempPath(), "Shared" + Guid.NewGuid().ToString("N") + ".dll");
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { OutputAssembly = file }, source);
            // An edit that broke compilation fails here, so it cannot pass as a surface mismatch.
            Assert.Empty(results.Errors);
            return file;
        }

        [Fact]
        public void SameSourceCompiledTwiceMatches()
        {
            Assert.True(InterfaceHelper.CompareSharedAssemblies(Compile(Source), Compile(Source)));
        }

        [Theory]
        [InlineData("public class Api", "public class Extra { } public class Api")]
        [InlineData("class Api", "class Api2")]
        [InlineData("public int Count;", "public int Count; public int Total;")]
        [InlineData("Count", "Total")]
        [InlineData("int Count", "long Count")]
        [InlineData("public string Name", "public void Reset() { } public string Name")]
        [InlineData("int id", "long id")]
        [InlineData("int id", "int key")]
        public void AnyChangeToTheExportedSurfaceFails(string from, string to)
        {
            // Replace changes every occurrence, and each from string appears once in Source.
            Assert.False(InterfaceHelper.CompareSharedAssemblies(Compile(Source), Compile(Source.Replace(from, to))));
        }

        [Fact]
        public void MissingFileThrows()
        {
            // Nothing is written to this fresh path.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dll");
            Assert.Throws<FileNotFoundException>(() => InterfaceHelper.CompareSharedAssemblies(Compile(Source), missing));
        }
    }
}
