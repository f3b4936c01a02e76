/*
 * Hands out HTML hex colors from a fixed 21-color palette, in sequence, at random, or derived from
 * a text. Initialize fills the palette, clears the used-index record and sets the sequence cursor;
 * each getter calls it in first-index mode while the palette is empty. The cursor and the
 * used-index record persist across calls on one instance, and the Color getters convert the hex
 * string through ColorHelper.FromHtml.
 */
using System.Drawing;
using System.Security.Cryptography;
using GaldeZa.Helpers;

namespace GaldeZa.Services;

public class RandomColorService : IRandomColorService
{
	public enum ModeEnum : byte
	{
		StartAtFirstIndex = 1,
		StartAtRandomIndex = 2,
		StartAtUserIndex = 3
	}

	private List<string> colors = new List<string>();
	private int index = 0;
	private List<int> usedRandomIndexes = new List<int>();

	#region -- Constructeur et méthodes d'initialisation --
	public void Initialize(ModeEnum mode = ModeEnum.StartAtFirstIndex, int index = -1)
	{
		this.InitColors();
		this.InitIndex(mode, index);
		this.usedRandomIndexes = new List<int>();
	}
	private void InitColors()
	{
		this.colors = new List<string>();
		this.colors.AddRange(new string[]
		{
			"#75C0D2",
			"#236AB2",
			"#2D3F73",
			"#262655",
			"#65ACA3",
			"#337F49",
			"#6BB253",
			"#98C687",
			"#6C539E",
			"#BC4488",
			"#D77F67",
			"#C54956",
			"#AA4251",
			"#B82254",
			"#E6AC91",
			"#672C40",
			"#BDD247",
			"#ECE83D",
			"#EDBE31",
			"#DB802E",
			"#AAD3C6"
		});
	}
	private void InitIndex(ModeEnum mode, int startIndex)
	{
		switch (mode)
		{
			case ModeEnum.StartAtFirstIndex:
				this.index = -1;
				break;
			case ModeEnum.StartAtRandomIndex:
				// The upper bound is exclusive, so the cursor lands in -1..18 and the first
				// sequential color has index 0 through 19.
				this.index = RandomNumberGenerator.GetInt32(-1, this.colors.Count - 2);
				break;
			case ModeEnum.StartAtUserIndex:
				// Wraps the index by steps of Count-1 into -1..Count-2; with 21 colors, 25 becomes
				// 5 and -5 becomes 15, so the next colors are index 6 and 16.
				this.index = startIndex;
				// On s'assure que l'index est dans les bornes (par nécessaire, mais on ne sait jamais)
				while (this.index < -1 /* Note : remarquez que -1 est la première valeur valide ! */) { this.index += this.colors.Count - 1; }
				while (this.index > this.colors.Count - 2) { this.index -= this.colors.Count - 1; }
				break;
		}
	}
	#endregion

	#region -- Couleur suivante (la prochaine chaîne de la liste) --
	public string GetNextHtmlColor()
	{
		if (this.colors.Count == 0) { this.Initialize(ModeEnum.StartAtFirstIndex); }

		this.index++;
		if (this.index >= colors.Count) { this.index = 0; }

		return colors[this.index];
	}
	public Color GetNextColor()
	{
		return ColorHelper.FromHtml(this.GetNextHtmlColor());
	}
	#endregion

	#region -- Couleur aléatoire --
	public string GetRandomHtmlColor()
	{
		if (this.colors.Count == 0) { this.Initialize(ModeEnum.StartAtFirstIndex); }

		return colors[RandomNumberGenerator.GetInt32(0, this.colors.Count - 1)];
	}
	public string GetRandomHtmlColor(string text, bool forceUnique = true)
	{
		if (this.colors.Count == 0) { this.Initialize(ModeEnum.StartAtFirstIndex); }

		// Example with 21 colors: "Zzz" gives 3 + ('Z'-'A') = 28, and the odd length means no
		// Count/2 is subtracted; the loop below takes 28 to 23, then 19.
		int iRandomHashCode = text.Length;
		if (!string.IsNullOrWhiteSpace(text))
		{
			iRandomHashCode += text.ToUpper().Substring(text.Length - 1, 1)[0] - 'A';
			if (text.Length % 2 == 0) { iRandomHashCode -= this.colors.Count / 2; }
		}

		while (iRandomHashCode > this.colors.Count - 1)
		{
			if (iRandomHashCode % 2 == 0)
			{
				iRandomHashCode -= this.colors.Count / 4;
			}
			else
			{
				iRandomHashCode -= this.colors.Count / 5;
			}
		}

		// Raises negatives in steps of Count/9 or Count/15 (2 or 1 here); for example "AB" gives
		// 2+1-10 = -7, then -6, -4, -2 and finally 0.
		while (iRandomHashCode < 0)
		{
			if (iRandomHashCode % 2 == 0)
			{
				iRandomHashCode += this.colors.Count / 9;
			}
			else
			{
				iRandomHashCode += this.colors.Count / 15;
			}
		}

		if (forceUnique)
		{
			// Once every palette index has been given out, the record is cleared and the computed
			// index is used as it is; otherwise the index probes forward, wrapping to 0, to the
			// first unused one.
			if (this.usedRandomIndexes.Count == this.colors.Count) { this.usedRandomIndexes.Clear(); }
			else
			{
				while (this.usedRandomIndexes.Contains(iRandomHashCode))
				{
					iRandomHashCode++;
					if (iRandomHashCode > this.colors.Count - 1) { iRandomHashCode = 0; }
				}
			}
			
			this.usedRandomIndexes.Add(iRandomHashCode);
		}

		return colors[iRandomHashCode];
	}
	public Color GetRandomColor()
	{
		return ColorHelper.FromHtml(this.GetRandomHtmlColor());
	}
	public Color GetRandomColor(string text, bool forceUnique)
	{
		return ColorHelper.FromHtml(this.GetRandomHtmlColor(text, forceUnique));
	}
	#endregion
}
