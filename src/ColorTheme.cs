using UnityEngine;

/// <summary>
/// Farbschema
/// </summary>
public class ColorTheme : MonoBehaviour
{

	/// <summary>
	/// These colours are process-wide statics, so whatever setColorTheme last wrote is what every
	/// reader sees until the next call.
	/// </summary>
	public static Color32 tutorialColor;
	public static Color32 buttonColor;
	public static Color32 mainColor;
	public static Color32 baseColor;
	public static Color32 progressColor;
	public static Color32 bgColor;
	public static Color32 skyColor;

	/// <summary>
	/// In Abhängigkeit der übergeben Disziplin ("themeName") wird 
	/// das entsprechende Farbschema gesetzt. Dafür werden die globalen 
	/// static-Farb-Variablen (definiert in dieser Klasse) entsprechend befüllt. wenn
	/// auf diese Farben nun über Objekte oder Scripte zugegriffen wird, holen diese 
	/// die Farben jeweils aus den Klassen-Variablen.
	/// </summary>
	/// <param name="themeName"> Name der Disziplin, Groß- und Kleinschreibung wird ignoriert</param>
	public static void setColorTheme(string themeName)
	{

		// Lowercasing makes the match case-insensitive; a null themeName throws here before any
		// colour changes.
		themeName = themeName.ToLower();

		// These four are reset to white on every call, so an unknown name still leaves them white
		// rather than keeping the previous theme's values.
		mainColor = Utils.HexToColor("ffffff");
		baseColor = Utils.HexToColor("ffffff");
		progressColor = Utils.HexToColor("ffffff");
		tutorialColor = Utils.HexToColor("ffffff");

		// An unmatched name falls through every branch: buttonColor, bgColor and skyColor then
		// keep whatever the previous call set.
		if (themeName == "startpage")
		{
			// The start page sets no bgColor or skyColor, so they stay as the last sport left
			// them.
			buttonColor = Utils.HexToColor("3F80EA"); //blau
			mainColor = Utils.HexToColor("d7d1c1"); //hellgrau
			baseColor = Utils.HexToColor("d7d1c1"); //hellgrau
			// progressColor was already reset to white above; this assignment changes nothing.
			progressColor = Utils.HexToColor("ffffff");
		}
		else if (themeName == "leveloverview")
		{
			// Same values as the start page; bgColor and skyColor are again left unchanged.
			buttonColor = Utils.HexToColor("3F80EA"); //blau
			mainColor = Utils.HexToColor("d7d1c1"); //hellgrau
			baseColor = Utils.HexToColor("d7d1c1"); //hellgrau
			progressColor = Utils.HexToColor("ffffff");
		}
		else if (themeName == "speedskating")
		{
			// In each sport branch bgColor and skyColor share one value, and tutorialColor is a
			// slightly different shade of it.
			bgColor = Utils.HexToColor("B60447");
			skyColor = Utils.HexToColor("B60447");
			buttonColor = Utils.HexToColor("1a3eab"); //dunkelblau
			tutorialColor = Utils.HexToColor("cd0651"); //rot
			// In each sport branch mainColor equals buttonColor, and baseColor is a darker shade
			// of it, e.g. button "1a3eab" with base "1a3996".
			mainColor = Utils.HexToColor("1a3eab"); //dunkelblau
			baseColor = Utils.HexToColor("1a3996"); //dunkelblau
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "skijumping")
		{
			bgColor = Utils.HexToColor("ff4060");
			skyColor = Utils.HexToColor("ff4060");
			buttonColor = Utils.HexToColor("6ac145"); //grün
			tutorialColor = Utils.HexToColor("fe6d85"); //rot
			mainColor = Utils.HexToColor("6ac145"); //grün
			baseColor = Utils.HexToColor("5ca53d"); //grün
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "figureskating")
		{
			bgColor = Utils.HexToColor("bb006f");
			skyColor = Utils.HexToColor("bb006f");
			buttonColor = Utils.HexToColor("ffd611"); //gold
			tutorialColor = Utils.HexToColor("e71893"); //dunkelpink
			mainColor = Utils.HexToColor("ffd611"); //gold
			baseColor = Utils.HexToColor("ceae13"); //gold
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "crosscountryskiing")
		{
			bgColor = Utils.HexToColor("195d39");
			skyColor = Utils.HexToColor("195d39");
			buttonColor = Utils.HexToColor("ffd300"); //gold
			tutorialColor = Utils.HexToColor("1f7145"); //grün
			mainColor = Utils.HexToColor("ffd300"); //gold
			baseColor = Utils.HexToColor("bf9f05"); //gold
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "skifreestyle")
		{
			bgColor = Utils.HexToColor("4177ff");
			skyColor = Utils.HexToColor("4177ff");
			buttonColor = Utils.HexToColor("f00052"); //pink
			tutorialColor = Utils.HexToColor("618dfc"); //blau
			mainColor = Utils.HexToColor("f00052"); //pink
			baseColor = Utils.HexToColor("cc0448"); //pink
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "snowboardcross")
		{
			bgColor = Utils.HexToColor("0a1140");
			skyColor = Utils.HexToColor("0a1140");
			buttonColor = Utils.HexToColor("6ac145"); //grün
			tutorialColor = Utils.HexToColor("15227b"); //blau
			mainColor = Utils.HexToColor("6ac145"); //grün
			baseColor = Utils.HexToColor("589e3a"); //grün
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "superg")
		{
			bgColor = Utils.HexToColor("162580");
			skyColor = Utils.HexToColor("162580");
			buttonColor = Utils.HexToColor("ff4975"); //dunkelpink
			tutorialColor = Utils.HexToColor("1e309b"); //blau
			mainColor = Utils.HexToColor("ff4975"); //dunkelpink
			baseColor = Utils.HexToColor("cd3a5d"); //dunkelpink
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "skicross")
		{
			bgColor = Utils.HexToColor("282515");
			skyColor = Utils.HexToColor("282515");
			buttonColor = Utils.HexToColor("ff4800"); //orange
			tutorialColor = Utils.HexToColor("403b20"); //olivgrün
			mainColor = Utils.HexToColor("ff4800"); //orange
			baseColor = Utils.HexToColor("d93e02"); //orange
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "luge")
		{
			bgColor = Utils.HexToColor("03d8ff");
			skyColor = Utils.HexToColor("03d8ff");
			buttonColor = Utils.HexToColor("ff4800"); //orange
			tutorialColor = Utils.HexToColor("58e4fe"); //blau
			mainColor = Utils.HexToColor("ff4800"); //orange
			baseColor = Utils.HexToColor("d93e01"); //orange
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "biathlon")
		{
			bgColor = Utils.HexToColor("430c3b");
			skyColor = Utils.HexToColor("430c3b");
			buttonColor = Utils.HexToColor("ff4800"); //orange
			tutorialColor = Utils.HexToColor("59114f"); //lila
			mainColor = Utils.HexToColor("ff4800"); //orange
			baseColor = Utils.HexToColor("d23f06"); //orange
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "shorttrack")
		{
			bgColor = Utils.HexToColor("0a2c67");
			skyColor = Utils.HexToColor("0a2c67");
			buttonColor = Utils.HexToColor("f3002a"); //rot
			tutorialColor = Utils.HexToColor("0e367b"); //blau
			mainColor = Utils.HexToColor("f3002a"); //rot
			baseColor = Utils.HexToColor("c80023"); //rot
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "curling")
		{
			bgColor = Utils.HexToColor("c82318");
			skyColor = Utils.HexToColor("c82318");
			buttonColor = Utils.HexToColor("052dd9"); //blau
			tutorialColor = Utils.HexToColor("da261b"); //rot
			mainColor = Utils.HexToColor("052dd9"); //blau
			baseColor = Utils.HexToColor("0729bc"); //blau
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "skislalom")
		{
			bgColor = Utils.HexToColor("ff4f75");
			skyColor = Utils.HexToColor("ff4f75");
			buttonColor = Utils.HexToColor("6ac145"); //grün
			tutorialColor = Utils.HexToColor("fe7a96"); //rot
			mainColor = Utils.HexToColor("6ac145"); //grün
			baseColor = Utils.HexToColor("589e3a"); //grün
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
		else if (themeName == "icehockey")
		{
			bgColor = Utils.HexToColor("0d2292");
			skyColor = Utils.HexToColor("0d2292");
			buttonColor = Utils.HexToColor("fe55b5"); //pink
			tutorialColor = Utils.HexToColor("1c35bc"); //blau
			mainColor = Utils.HexToColor("fe55b5"); //pink
			baseColor = Utils.HexToColor("cc3f8f"); //pink
			progressColor = Utils.HexToColor("ffffff"); //weiß
		}
	}

}
