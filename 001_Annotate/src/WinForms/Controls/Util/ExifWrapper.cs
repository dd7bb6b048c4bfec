using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using Annotate.WinForms.Exif;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Controls.Util
{
	public class ExifWrapper
	{
		private readonly IExifInfo exif;
		/// <summary>
		/// Three of these getters check for null themselves. The others rely on the static method's
		/// own null handling.
		/// </summary>
		public bool SomeValuesAvailable { get { return AreSomeValuesAvailable(exif); } }
		public string FocalLength { get { return exif == null ? null : GetFocalLength(exif); } }
		public string FNumber { get { return exif == null ? null : GetFNumber(exif); } }
		public string ShutterSpeed { get { return exif == null ? null : GetShutterSpeed(exif); } }
		public string CameraModel { get { return GetCameraModel(exif); } }
		public string CopyrightText { get { return FindCopyrightText(exif); } }
		public string Comment { get { return ExtractComment(exif); } }
		public string ShortExifText { get { return FormatShortExifText(exif); } }

		public ExifWrapper(IExifInfo exif)
		{
			this.exif = exif;
		}

		/// <summary>
		/// Fills the [iso], [fl], [f] and [ss] placeholders of the resource format. A missing ISO
		/// becomes an empty string and any other missing value becomes "?". When nothing at all is
		/// available, the "unavailable" resource text is returned instead.
		/// </summary>
		public static string FormatShortExifText(IExifInfo exifInfo)
		{
			if (exifInfo != null)
			{
				ushort isoSpeed;
				string focalLength, fNumber, shutterSpeed;
				bool anyValues = AreSomeValuesAvailable(exifInfo, out isoSpeed, out focalLength, out fNumber, out shutterSpeed);
				if (anyValues)
				{
					string formatString = Resources.MetadataFormatString;
					formatString = formatString.Replace("[iso]", isoSpeed == 0 ? "" : isoSpeed.ToString());
					formatString = formatString.Replace("[fl]", focalLength ?? "?");
					formatString = formatString.Replace("[f]", fNumber ?? "?");
					formatString = formatString.Replace("[ss]", shutterSpeed ?? "?");
					return formatString;
				}
			}

			return Resources.ExifUnavailable;
		}

		public static bool AreSomeValuesAvailable(IExifInfo exifInfo)
		{
			if (exifInfo == null)
				return false;
			ushort isoSpeed;
			string focalLength, fNumber, shutterSpeed;
			return AreSomeValuesAvailable(exifInfo, out isoSpeed, out focalLength, out fNumber, out shutterSpeed);
		}

		/// <summary>
		/// All four values are read before the test so that the caller can reuse them. The result
		/// is true if at least one of them is present.
		/// </summary>
		private static bool AreSomeValuesAvailable(IExifInfo exifInfo, out ushort isoSpeed, out string focalLength, out string fNumber, out string shutterSpeed)
		{
			fNumber = GetFNumber(exifInfo);
			shutterSpeed = GetShutterSpeed(exifInfo);
			focalLength = GetFocalLength(exifInfo);
			isoSpeed = exifInfo.ISOSpeed;
			return isoSpeed != 0 || focalLength != null || fNumber != null || shutterSpeed != null;
		}

		private static string GetFocalLength(IExifInfo exifInfo)
		{
			string result = null;
			Fraction focalLength = exifInfo.FocalLength;
			if (focalLength != null)
			{
				focalLength.Normalize();
				result = focalLength.ToString(format);
			}
			return result;
		}
		
		/// <summary>
		/// Converted to double and printed with invariant culture, so the decimal separator is
		/// always a point.
		/// </summary>
		private static string GetFNumber(IExifInfo exifInfo)
		{
			string result = null;
			Fraction fNumberFraction = exifInfo.FNumber;
			if (fNumberFraction != null)
			{
				double fNumber = (double)fNumberFraction;
				result = fNumber.ToString(format);
			}
			return result;
		}

		private static string GetShutterSpeed(IExifInfo exifInfo)
		{
			string result = null;
			Fraction shutterSpeed = exifInfo.ExposureTime;
			if (shutterSpeed != null)
			{
				shutterSpeed.Normalize();
				result = shutterSpeed.ToString(format);
			}

			return result;
		}

		public static string GetCameraModel(IExifInfo exifInfo)
		{
			string result = "Camera Unknown";
			if (exifInfo != null)
			{
				string equipModel = exifInfo.EquipModel;
				if (!string.IsNullOrEmpty(equipModel))
				{
					equipModel = equipModel.Replace("NIKON", "Nikon");
					result = equipModel;
				}
			}

			return result;
		}

		public static string FindCopyrightText(IExifInfo info)
		{
			string comment = ExtractComment(info);
			if (IsCopyright(comment))
				return comment;

			return null;
		}
		/// <summary>
		/// Handles byte-array and string comments only. Any other type yields null.
		/// </summary>
		private static string ExtractComment(IExifInfo info)
		{
			if (info == null)
				return null;
			string comment = null;
			object userComment = info.UserComment;
			if (userComment is byte[])
			{
				byte[] bytes = (byte[]) userComment;
				comment = ParseCommentBytes(bytes);
			}
			else if (userComment is string)
				comment = (string)userComment;

			if (comment != null)
			{
				// Strips the space and NUL padding that fixed-length comment fields often carry.
				comment = comment.Trim(new char[]{' ', '\0'});
			}
			return comment;
		}

		public static bool IsCopyright(string comment)
		{
			if (comment == null)
				return false;
			string[] copyrightIndicators = new string[] { "(c)", "[c]", "{c}", "©", "copyright", "copyrite", "copyrigt", "copirite", "copyryte", "copywrite", "copywright" };
			foreach (string copyrightIndicator in copyrightIndicators)
			{
				if (comment.IndexOf(copyrightIndicator, StringComparison.InvariantCultureIgnoreCase) >= 0)
					return true;
			}

			return false;
		}

		
		private static readonly byte[] asciimark = new byte[] {0x41, 0x53, 0x43, 0x49, 0x49, 0, 0, 0}; // == ASCII\0\0\0
		
		/// <summary>
		/// An empty array yields null. After an ASCII marker the remaining bytes are decoded as
		/// ASCII. Other data is decoded as UTF-16, and the result is rejected when it is under five
		/// characters or when MostCharactersTheSame finds it repetitive.
		/// </summary>
		public static string ParseCommentBytes(byte[] bytes)
		{
			string result = null;

			if (bytes.Length > 0)
			{
				if (IsASCII(bytes))
				{
					result = Encoding.ASCII.GetString(bytes, asciimark.Length, bytes.Length - asciimark.Length);
				}
				else
				{
					result = Encoding.Unicode.GetString(bytes);
					if (result.Length < 5 || MostCharactersTheSame(result))
					{
						result = null;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The dictionary acts as a set of distinct characters. For "aaaaab" there are 2 distinct
		/// characters in a length of 6, which gives 0.33, below 0.5, so the result is true.
		/// </summary>
		public static bool MostCharactersTheSame(string comment)
		{
			Dictionary<char, char> dict = new Dictionary<char, char>();
			char[] array = comment.ToCharArray();
			
			foreach (char c in array)
			{
				dict[c] = c;
			}
			
			return ((float)dict.Count / (float)comment.Length) < 0.5;
		}
		
		public static bool IsASCII(byte[] bytes)
		{
			return StartsWith(bytes, asciimark);
		}
		
		/// <summary>
		/// A value longer than bytes is never matched, which guards against reading past the end of
		/// the array.
		/// </summary>
		public static bool StartsWith(byte[] bytes, byte[] value)
		{
			if(bytes.Length < value.Length)
				return false;
			for (int i =0; i < value.Length; i++)
			{
				if(bytes[i] != value[i])
					return false;
			}
			return true;
		}

		public static string FindCopyrightOrCommentText(IExifInfo info)
		{
			if (info == null)
				return null;
			return FindCopyrightText(info) ?? ExtractComment(info);
		}

		/// <summary>
		/// Invariant culture keeps number output independent of the user's locale.
		/// </summary>
		private static NumberFormatInfo format = CultureInfo.InvariantCulture.NumberFormat;

		/// <summary>
		/// Commas are turned into points first, so decimals in the style "4,5" parse with invariant
		/// culture. Each space-separated word is then processed on its own.
		/// </summary>
		public static string ProcessLensDescription(string lensDescription)
		{
			if(string.IsNullOrEmpty(lensDescription))
				return lensDescription;

			lensDescription = lensDescription.Replace(',', '.');

			string[] words = lensDescription.Split(' ');

			for (int i = 0; i < words.Length; i++)
			{
				words[i] = Process(words[i]);
			}

			return string.Join(" ", words);
		}

		/// <summary>
		/// A hyphenated word is split and each part is processed recursively. For example,
		/// "18.0-55" becomes "18-55".
		/// </summary>
		private static string Process(string word)
		{
			string[] subWords = word.Split('-');
			if(subWords.Length > 1)
			{
				for (int i = 0; i < subWords.Length; i++)
				{
					string val = subWords[i];
					subWords[i] = Process(val);
				}
				return string.Join("-", subWords);
			}
			double d;
			if(double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out d))
			{
				// Recognised aperture values are left exactly as written.
				if(IsFNumber(d))
				{
					return word;
				}
				// A number with at most two decimals is cut to its integer part. For example,
				// "18.0" becomes "18".
				if(d * 100 == (int)(d * 100))
				{
					return ((int)d).ToString(CultureInfo.InvariantCulture);
				}
			}
			return word;
		}

		/// <summary>
		/// The value is scaled by ten and truncated, then looked up in a fixed table. For example,
		/// 4.0 gives 40, which is in the table, so the result is true.
		/// </summary>
		public static bool IsFNumber(double value)
		{
			int intValue = (int)(value * 10);
			int[] values = {10, 11, 12, 14, 16, 18, 20, 28, 40, 35, 56, 71, 80, 110, 160};
			return Array.IndexOf(values, intValue) > -1;
		}
	}
}
