/*
 * Tests an exception log class by running each call in a separate ASP.NET application domain
 * rooted at a fresh temporary folder, where the log file is expected to appear. The constructor
 * copies the test assemblies into that folder's bin before creating the host, and each test passes
 * Run a delegate that gets a new Excecoes.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using TratamentoExcecoes;
using Xunit;

public class ExcecoesTests
{
    // Runs calls in an ASP.NET domain
    public class Host : MarshalByRefObject
    {
        public object Run(Func<Excecoes, object> call)
        {
            // Gives the call a current HttpContext backed by an empty request whose output is
            // discarded.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
            return call(new Excecoes());
        }
    }

    readonly string dir = Path.GetTempPath() + Guid.NewGuid() + "/";
    readonly Host host;

    public ExcecoesTests()
    {
        Directory.CreateDirectory(dir + "bin");
        // The hosted domain resolves Host and Excecoes from bin, so the assemblies must be copied
        // first.
        foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            File.Copy(dll, dir + "bin/" + Path.GetFileName(dll));
        host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", dir);
    }

    static object Save(Excecoes excecoes)
    {
        try
        {
            return int.Parse("abc");
        }
        catch (FormatException ex)
        {
            excecoes.SaveException(ex);
            return ex.StackTrace;
        }
    }

    [Fact]
    public void SavesEntries()
    {
        // Each entry is any prefix, " - ", this exact stack trace, a newline and 42 dashes.
        string entry = ".+ - " + Regex.Escape((string)host.Run(Save)) + "\n-{42}\n";
        // These 99 parallel saves plus the first make the 100 whole entries the next line expects,
        // so concurrent writes must not interleave.
        System.Threading.Tasks.Parallel.For(0, 99, i => host.Run(Save));
        Assert.Matches("^(" + entry + "){100}$", File.ReadAllText(dir + "Excecoes.txt"));
    }

    [Fact]
    public void LoadsLog()
    {
        Assert.Throws<FileNotFoundException>(() => host.Run(e => e.LoadException()));
        File.WriteAllText(dir + "Excecoes.txt", "log");
        Assert.Equal("log", host.Run(e => e.LoadException()));
    }

    [Fact]
    public void DeletesLog()
    {
        host.Run(Save);
        // The second delete runs with no file present and must not throw.
        host.Run(e => { e.DeleteExceptions(); e.DeleteExceptions(); return null; });
        Assert.False(File.Exists(dir + "Excecoes.txt"));
    }

    [Fact]
    public void ChoosesLog()
    {
        File.WriteAllText(dir + "outro.txt", "log");
        Assert.Equal("log", host.Run(e => { e.FileName = "outro.txt"; return e.LoadException(); }));
    }
}
