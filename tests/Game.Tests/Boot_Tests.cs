// J1 boot and J20 quit, through the host started as a child process with its own data folder.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class Boot_Tests
{
    /// <summary>Runs Host.dll (next to the test assembly) with the commands on stdin; exit code and output.</summary>
    internal static (int code, string output) Run_Host(string data, string commands)
    {
        var info = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--data", data, "--seed", "1" }) info.ArgumentList.Add(a);
        using var p = Process.Start(info);
        var err = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(commands);
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        Assert.True(p.WaitForExit(120_000), "host did not exit");
        return (p.ExitCode, output + err.Result);
    }

    internal static string New_Data_Folder() => Path.Combine(Path.GetTempPath(), "boot_test_" + Guid.NewGuid().ToString("N"));

    /// <summary>In-process tests save into a fresh folder, not into what an earlier test run left.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Fresh_Data_Folder() => UnityEngine.Application.persistentDataPath = New_Data_Folder();

    /// <summary>Sets a field of the object or of a base class (an enum from its name).</summary>
    internal static void Set(object o, string name, object v)
    {
        var t = o.GetType();
        System.Reflection.FieldInfo f;
        while ((f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)) == null) t = t.BaseType;
        f.SetValue(o, f.FieldType.IsEnum && v is string s ? Enum.Parse(f.FieldType, s) : v);
    }

    /// <summary>Plays the commands (then quit) on a fresh data folder: the output of a clean run that exits 0.</summary>
    internal static string Play(string commands)
    {
        var data = New_Data_Folder();
        var (code, output) = Run_Host(data, commands + "quit\n");
        Directory.Delete(data, true);
        Assert.Equal(0, code);
        Assert.DoesNotContain("[Exception]", output);
        return output;
    }

    [Fact]
    public void Boot_shows_the_title_panel_with_its_buttons()
    {
        var data = New_Data_Folder();
        var (code, output) = Run_Host(data, "wait 2\nshow\nquit\n");
        Directory.Delete(data, true);

        Assert.Equal(0, code);
        Assert.Contains("[UI_Panel_Main]", output);
        foreach (var b in new[] { "Btn_Start", "Btn_Rank", "Btn_Setting", "Btn_Achievement", "Btn_Quit" })
            Assert.Contains("Button " + b, output);
        Assert.DoesNotContain("[Exception]", output);
        Assert.DoesNotContain("[Error]", output);
    }

    [Fact]
    public void Quit_button_saves_the_settings_and_the_next_start_reads_them()
    {
        var data = New_Data_Folder();
        var file = Path.Combine(data, "SAVE", "Settings.Dat");

        var (code, _) = Run_Host(data, "wait 1\nclick Btn_Quit\n");
        Assert.Equal(0, code);
        Assert.StartsWith("//SAVER_NAME_[Settings_FROM_GAMEMGR]", File.ReadAllText(file));

        // A changed value survives the next start (load at boot, save at quit).
        File.WriteAllText(file, File.ReadAllText(file).Replace("\"Audio_Volume_BGM\": 1.0", "\"Audio_Volume_BGM\": 0.25"));
        var (code2, output2) = Run_Host(data, "wait 1\nquit\n");
        Assert.Equal(0, code2);
        Assert.DoesNotContain("SAVE_LOAD_NULL_Settings", output2);
        Assert.DoesNotContain("[Exception]", output2);
        Assert.Contains("\"Audio_Volume_BGM\": 0.25", File.ReadAllText(file));
        Directory.Delete(data, true);
    }
}
