/*
 * Holds static selections passed between scenes: the menu button writes Intro, Game, BookIndex and
 * PreviousScene, and Intro and Outro read them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class GameSettings : MonoBehaviour
{
    /**
     * Intro => cXiY
     * X => CartileXml index
     * Y => Intro Index
     */
    public static string Intro { get; set; } = "c1i1";
    /**
     * Game => cXYY
     * X => Casete index
     * YY => Game into casete
     */
    public static string Game { get; set; } = "cap1game1";
    public static int BookIndex { get; set; } = 1;
    public static string PreviousScene { get; set; } = "Caiet1";

    public static int[] ParseIntro()
    {
        // Takes the first two digit runs, so "c2i3" gives {2, 3}; fewer than two runs throws, so
        // the result always has two entries.
        MatchCollection matches = Regex.Matches(Intro, @"\d+");
        int xValue = int.Parse(matches[0].Value);
        int yValue = int.Parse(matches[1].Value);

        return new int[] { xValue, yValue };
    }

    internal static int[] GetIntsFromString(string value)
    {
        MatchCollection matches = Regex.Matches(value, @"\d+");
        int xValue = int.Parse(matches[0].Value);
        int yValue = int.Parse(matches[1].Value);

        return new int[] { xValue, yValue };
    }
}
