/*
 * Runs Scene.Main with a player name and scripted input lines through redirected console streams,
 * then checks the state lines and chat messages it prints.
 */
using System;
using System.IO;
using Xunit;

// One class, run serially: the scripts keep static instances.
public class TextChatTests
{
    /// <summary>
    /// These are state lines with the chat window shown: Open has the input active in UI state, and
    /// Closed has it hidden in Movement state.
    /// </summary>
    const string Open = "UI: chat True, input True ''\n", Closed = "Movement: chat True, input False ''\n";

    static string Run(string playerName, params string[] lines)
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        Console.SetOut(output);
        Scene.Main(new[] { playerName });
        return output.ToString();
    }

    [Fact]
    public void ReturnSendsAndCloses()
    {
        Assert.EndsWith(Closed + "  [<color='#FFA2F9'>vip</color>]Bo - <b>hi</b>\n", Run("[vip]Bo", "<Return>", "hi", "<Return>"));
    }

    [Fact]
    public void Names()
    {
        Assert.EndsWith("  [<color='#CED33F'>dev</color>]Ann - <b>x</b>\n", Run("[dev]Ann", "<Y>", "x", "<Return>"));
        Assert.EndsWith(Closed + "  Cy - x\n", Run("Cy", "<KeypadEnter>", "x", "[Send]"));
    }

    [Fact]
    public void Keys()
    {
        // A second Y keeps the input open, and after an empty line deselects the field, Y closes
        // it.
        Assert.Equal(Open + Open + Open + Closed, Run("Cy", "<Y>", "<Y>", "", "<Y>"));
    }

    [Fact]
    public void Buttons()
    {
        Assert.Equal(Open + "Movement: chat False, input False ''\n" + Open + Closed, Run("Cy", "<Y>", "[Hide]", "<Y>", "[Close]"));
    }
}
