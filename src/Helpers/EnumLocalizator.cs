/*
 * Converts settings enums to Russian display names and back through extension methods. Each
 * LocalizedName switch falls back to the enum's ToString for a value it does not list. Each
 * ParseFromLocalizedString returns a fixed default for text it does not recognise, so the two
 * directions round-trip only while their literals match exactly.
 */
using UnityEngine;

namespace Helpers {
	public static class EnumLocalizator {
		
		/// <summary>
		/// Names for every listed stereo mode; these literals must stay identical to those in the
		/// parse below.
		/// </summary>
		public static string LocalizedName(this Stereo3D.StereoMode mode) {
			switch (mode) {		
			case Stereo3D.StereoMode.Anaglyph: 
				return "Анаглифный";
			case Stereo3D.StereoMode.Chess:
				return "Шахматный";
			case Stereo3D.StereoMode.HorizontalStereo:
				return "Горизонтальное стерео";
			case Stereo3D.StereoMode.Interlaced:
				return "Межстрочный";
			case Stereo3D.StereoMode.Off:
				return "Выключен";
			case Stereo3D.StereoMode.VerticalStereo:
				return "Вертикальное стерео";
			}
			// Reached only for values not listed above, for example a value cast from an integer.
			return mode.ToString();
		}
		
		/// <summary>
		/// The receiver value is ignored and only selects this overload, as in
		/// Stereo3D.StereoMode.Off.ParseFromLocalizedString(text); unknown text and a null string
		/// both give Off, which cannot be told apart from the Off label.
		/// </summary>
		public static Stereo3D.StereoMode ParseFromLocalizedString(this Stereo3D.StereoMode mode, string localizedString) {
			switch (localizedString) {
			case "Анаглифный":
				return Stereo3D.StereoMode.Anaglyph;
			case "Шахматный":
				return Stereo3D.StereoMode.Chess;
			case "Горизонтальное стерео":
				return Stereo3D.StereoMode.HorizontalStereo;
			case "Межстрочный":
				return Stereo3D.StereoMode.Interlaced;
			case "Выключен":
				return Stereo3D.StereoMode.Off;
			case "Вертикальное стерео":
				return Stereo3D.StereoMode.VerticalStereo;
			}
			return Stereo3D.StereoMode.Off;
		}
		
		/// <summary>
		/// No parse counterpart exists for anaglyph types, so these names are display-only.
		/// </summary>
		public static string LocalizedName(this Stereo3D.AnaglyphType anaglyph) {
			switch (anaglyph) {	
			case Stereo3D.AnaglyphType.FullColor: 
				return "Полноцветный";
			case Stereo3D.AnaglyphType.Monochrome:
				return "Монохромный";
			case Stereo3D.AnaglyphType.Optimized:
				return "Оптимизированный";
			case Stereo3D.AnaglyphType.Purple:
				return "Пурпурный";
			}
			return anaglyph.ToString();
		}
		
		/// <summary>
		/// Like anaglyph types, camera orders have display names only.
		/// </summary>
		public static string LocalizedName(this Stereo3D.Cams3D cams) {
			switch (cams) {
				case Stereo3D.Cams3D.LeftOnly: return "Только левый";
				case Stereo3D.Cams3D.LeftRight: return "Левый-Правый";
				case Stereo3D.Cams3D.RightLeft: return "Правый-Левый";
				case Stereo3D.Cams3D.RightOnly: return "Только правый";
			}
			return cams.ToString();
		}
		
		/// <summary>
		/// These theme labels are read back by the non-extension parse further down, which takes
		/// only the string.
		/// </summary>
		public static string LocalizedName(this InterfaceSettings.ThemeType theme) {
			switch (theme) {
				case InterfaceSettings.ThemeType.ThemeOne: 
					return "Первая тема";
				case InterfaceSettings.ThemeType.ThemeTwo:
					return "Вторая тема";
				case InterfaceSettings.ThemeType.ThemeThree:
					return "Третья тема";
			}
			return theme.ToString();
		}
		
		/// <summary>
		/// The same three words also name marker recognition quality; the receiver type of the
		/// parse call decides which enum is returned.
		/// </summary>
		public static string LocalizedName(this GraphicSettings.GraphicsQuality quality) {
			switch (quality) {
				case GraphicSettings.GraphicsQuality.High: 
					return "Высокое";
				case GraphicSettings.GraphicsQuality.Middle:
					return "Среднее";
				case GraphicSettings.GraphicsQuality.Low:
					return "Низкое";
			}
			return quality.ToString();
		}
		
		/// <summary>
		/// The multiplier values keep their numeric labels; only Off is translated.
		/// </summary>
		public static string LocalizedName(this GraphicSettings.Smooth smooth) {
			switch (smooth) {
			case GraphicSettings.Smooth.Off: 
				return "Выключено";
			case GraphicSettings.Smooth.X2:
				return "2X";
			case GraphicSettings.Smooth.X4:
				return "4X";
			case GraphicSettings.Smooth.X8:
				return "8X";
			}
			return smooth.ToString();
		}

		/// <summary>
		/// Shares its labels with graphics quality, so a label taken from one enum still parses
		/// into the other.
		/// </summary>
		public static string LocalizedName(this ARSettings.MarkerRecognizeQuality quality) {
			switch (quality) {
				case ARSettings.MarkerRecognizeQuality.High: return "Высокое";
				case ARSettings.MarkerRecognizeQuality.Middle: return "Среднее";
				case ARSettings.MarkerRecognizeQuality.Low: return "Низкое";
			}
			return quality.ToString();
		}
		
		/// <summary>
		/// Unrecognised text gives High, not the lowest quality.
		/// </summary>
		public static ARSettings.MarkerRecognizeQuality ParseFromLocalizedString(this ARSettings.MarkerRecognizeQuality quality, string localizedString) {
			switch (localizedString) {
				case "Высокое": return ARSettings.MarkerRecognizeQuality.High;
				case "Среднее": return ARSettings.MarkerRecognizeQuality.Middle;
				case "Низкое": return ARSettings.MarkerRecognizeQuality.Low;
			}
			return ARSettings.MarkerRecognizeQuality.High;
		}
		
		/// <summary>
		/// Two marker kinds; any added enum value would display by its ToString name.
		/// </summary>
		public static string LocalizedName(this ARSettings.MarkersType mType) {
			switch (mType) {
				case ARSettings.MarkersType.Fiducial: return "Специальные";
				case ARSettings.MarkersType.Natural: return "Естественный";
			}
			return mType.ToString();
		}
		
		/// <summary>
		/// Falls back to Fiducial for any other text.
		/// </summary>
		public static ARSettings.MarkersType ParseFromLocalizedString(this ARSettings.MarkersType mType, string localizedString) {
			switch (localizedString) {
			case "Специальные": return ARSettings.MarkersType.Fiducial;
			case "Естественный": return ARSettings.MarkersType.Natural;
			}
			return ARSettings.MarkersType.Fiducial;
		}
		
		/// <summary>
		/// Not an extension method: call it as EnumLocalizator.ParseFromLocalizedString(text); it
		/// defaults to ThemeOne.
		/// </summary>
		public static InterfaceSettings.ThemeType ParseFromLocalizedString(string localizedString) {
			switch (localizedString) {
				case "Первая тема": 
					return InterfaceSettings.ThemeType.ThemeOne;
				case "Вторая тема":
					return InterfaceSettings.ThemeType.ThemeTwo;
				case "Третья тема":
					return InterfaceSettings.ThemeType.ThemeThree;
			}
			return InterfaceSettings.ThemeType.ThemeOne;
		}

		/// <summary>
		/// Mirrors the graphics quality names above and defaults to High.
		/// </summary>
		public static GraphicSettings.GraphicsQuality ParseFromLocalizedString(
				this GraphicSettings.GraphicsQuality quality, string localizedString) 
		{
			switch (localizedString) {
			case "Высокое": 
				return GraphicSettings.GraphicsQuality.High;
			case "Среднее":
				return GraphicSettings.GraphicsQuality.Middle;
			case "Низкое":
				return GraphicSettings.GraphicsQuality.Low;
			}
			return GraphicSettings.GraphicsQuality.High;
		}
		
		/// <summary>
		/// Matches the smoothing labels exactly, including the uppercase X; other text gives Off.
		/// </summary>
		public static GraphicSettings.Smooth ParseFromLocalizedString(
				this GraphicSettings.Smooth smooth, string localizedString) 
		{
			switch (localizedString) {
			case "Выключено": 
				return GraphicSettings.Smooth.Off;
			case "2X":
				return GraphicSettings.Smooth.X2;
			case "4X":
				return GraphicSettings.Smooth.X4;
			case "8X":
				return GraphicSettings.Smooth.X8;
			}
			return GraphicSettings.Smooth.Off;
		}
	}

}
