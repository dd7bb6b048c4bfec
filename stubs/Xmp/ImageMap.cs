// Stand-in for SE.Halligang.CsXmpToolkit.Schemas.ImageMap and its types (Area, Dimensions,
// LangEntry, ShapeType, ShapeSemantics, ContactInfo): an image map kept in the XMP packet, with
// the areas of a picture in pixels, its size, its creator's contact and general comments. Values
// are read when the map is made; a change is written to the packet at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using SE.Halligang.CsXmpToolkit;

namespace SE.Halligang.CsXmpToolkit.Schemas
{
	public enum ShapeType
	{
		Rectangle,
		Circle,
		Polygon
	}

	/// <summary>What an area marks.</summary>
	public enum ShapeSemantics
	{
		None,
		Area,
		Highlight,
		Pointer
	}

	public class LangEntry
	{
		public LangEntry(string language, string value)
		{
			Language = language;
			Value = value;
		}

		public string Language { get; private set; }

		public string Value { get; private set; }
	}

	public class ImageMap
	{
		public const string Namespace = "http://schemas.garnolio.org/annotate/ImageMap/1.0/";
		const string PreferredPrefix = "imap";

		readonly XmpCore core;
		string version;
		string generalComments;

		public ImageMap(Xmp xmp)
		{
			string prefix;
			XmpCore.RegisterNamespace(Namespace, PreferredPrefix, out prefix);
			core = xmp.XmpCore;
			version = Read(core, Namespace, "Version");
			generalComments = Read(core, Namespace, "GeneralComments");
			ImageSize = new Dimensions(core, Namespace, "ImageSize");
			CreatorContact = new ContactInfo(core, Namespace, "CreatorContact");
			Areas = new AreaCollection(core, Namespace, "Areas");
		}

		public string Version
		{
			get { return version; }
			set { version = value; Write(core, Namespace, "Version", value); }
		}

		public string GeneralComments
		{
			get { return generalComments; }
			set { generalComments = value; Write(core, Namespace, "GeneralComments", value); }
		}

		public Dimensions ImageSize { get; private set; }

		public ContactInfo CreatorContact { get; private set; }

		public AreaCollection Areas { get; private set; }

		internal static string Read(XmpCore core, string ns, string path)
		{
			string value;
			PropertyFlags flags;
			core.GetProperty(ns, path, out value, out flags);
			return value;
		}

		/// <summary>Null removes the property.</summary>
		internal static void Write(XmpCore core, string ns, string path, string value)
		{
			if (value != null)
				core.SetProperty(ns, path, value);
			else
				core.DeleteProperty(ns, path);
		}
	}

	/// <summary>Width and height of the picture, in a unit such as "pixel".</summary>
	public class Dimensions
	{
		const string DimensionsNs = "http://ns.adobe.com/xap/1.0/sType/Dimensions#";

		readonly XmpCore core;
		readonly string ns;
		readonly string path;

		internal Dimensions(XmpCore core, string ns, string path)
		{
			this.core = core;
			this.ns = ns;
			this.path = path;
			Width = ReadNumber("w");
			Height = ReadNumber("h");
			Unit = ReadField("unit");
		}

		public double? Width { get; private set; }

		public double? Height { get; private set; }

		public string Unit { get; private set; }

		public void SetDimensions(double width, double height, string unit)
		{
			Width = width;
			Height = height;
			Unit = unit;
			core.SetStructField(ns, path, DimensionsNs, "w", width.ToString(CultureInfo.InvariantCulture), PropertyFlags.None);
			core.SetStructField(ns, path, DimensionsNs, "h", height.ToString(CultureInfo.InvariantCulture), PropertyFlags.None);
			core.SetStructField(ns, path, DimensionsNs, "unit", unit, PropertyFlags.None);
		}

		public Size ToSize()
		{
			return new Size((int)Math.Round(Width.Value), (int)Math.Round(Height.Value));
		}

		string ReadField(string field)
		{
			string value;
			PropertyFlags flags;
			core.GetStructField(ns, path, DimensionsNs, field, out value, out flags);
			return value;
		}

		double? ReadNumber(string field)
		{
			double number;
			string value = ReadField(field);
			if (value != null && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return number;
			return null;
		}
	}

	/// <summary>The contact of the map's creator: login, real name and e-mail address.</summary>
	public class ContactInfo
	{
		readonly XmpCore core;
		readonly string ns;
		readonly string path;
		string garnolioLogin;
		string realName;
		string email;

		internal ContactInfo(XmpCore core, string ns, string path)
		{
			this.core = core;
			this.ns = ns;
			this.path = path;
			garnolioLogin = Read("GarnolioLogin");
			realName = Read("RealName");
			email = Read("Email");
		}

		public string GarnolioLogin
		{
			get { return garnolioLogin; }
			set { garnolioLogin = value; Write("GarnolioLogin", value); }
		}

		public string RealName
		{
			get { return realName; }
			set { realName = value; Write("RealName", value); }
		}

		public string Email
		{
			get { return email; }
			set { email = value; Write("Email", value); }
		}

		string Read(string field)
		{
			string value;
			PropertyFlags flags;
			core.GetStructField(ns, path, ns, field, out value, out flags);
			return value;
		}

		void Write(string field, string value)
		{
			if (value != null)
				core.SetStructField(ns, path, ns, field, value, PropertyFlags.None);
			else
				core.DeleteStructField(ns, path, ns, field);
		}
	}

	/// <summary>A marked region of the picture, in pixel coordinates.</summary>
	public class Area
	{
		public Area(ShapeType shape, int[] cords, LangEntry[] title, LangEntry[] description, string href,
			ShapeSemantics semantics, string id, string layerId)
		{
			Shape = shape;
			Cords = cords;
			Title = title;
			Description = description;
			Href = href;
			AnnotationType = semantics;
			ID = id;
			LayerID = layerId;
		}

		public ShapeType Shape { get; private set; }

		public int[] Cords { get; private set; }

		public LangEntry[] Title { get; private set; }

		public LangEntry[] Description { get; private set; }

		public string Href { get; private set; }

		public ShapeSemantics AnnotationType { get; private set; }

		public string ID { get; private set; }

		public string LayerID { get; private set; }
	}

	/// <summary>The areas of a map, stored as an ordered array of structs.</summary>
	public class AreaCollection : IEnumerable<Area>
	{
		readonly XmpCore core;
		readonly string ns;
		readonly string path;
		readonly List<Area> areas = new List<Area>();

		internal AreaCollection(XmpCore core, string ns, string path)
		{
			this.core = core;
			this.ns = ns;
			this.path = path;
			int count = core.CountItems(ns, path);
			for (int i = 1; i <= count; i++)
				areas.Add(ReadArea(XmpCore.ItemPath(path, i)));
		}

		public int Count
		{
			get { return areas.Count; }
		}

		public void Clear()
		{
			areas.Clear();
			core.DeleteProperty(ns, path);
		}

		public void Add(Area area)
		{
			areas.Add(area);
			string item = core.AppendStructItem(ns, path);
			SetField(item, "Shape", area.Shape.ToString());
			SetField(item, "Cords", string.Join(",", Array.ConvertAll(area.Cords, c => c.ToString(CultureInfo.InvariantCulture))));
			SetField(item, "Href", area.Href);
			SetField(item, "Semantics", area.AnnotationType.ToString());
			SetField(item, "ID", area.ID);
			SetField(item, "LayerID", area.LayerID);
			WriteLangEntries(item, "Title", area.Title);
			WriteLangEntries(item, "Description", area.Description);
		}

		public IEnumerator<Area> GetEnumerator()
		{
			return areas.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		Area ReadArea(string item)
		{
			ShapeType shape;
			ShapeSemantics semantics;
			Enum.TryParse(GetField(item, "Shape"), out shape);
			Enum.TryParse(GetField(item, "Semantics"), out semantics);
			string cords = GetField(item, "Cords") ?? "";
			int[] coordinates = Array.ConvertAll(cords.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
				c => int.Parse(c, CultureInfo.InvariantCulture));
			return new Area(shape, coordinates, ReadLangEntries(item, "Title"), ReadLangEntries(item, "Description"),
				GetField(item, "Href"), semantics, GetField(item, "ID"), GetField(item, "LayerID"));
		}

		string GetField(string item, string field)
		{
			string value;
			PropertyFlags flags;
			core.GetStructField(ns, item, ns, field, out value, out flags);
			return value;
		}

		void SetField(string item, string field, string value)
		{
			if (value != null)
				core.SetStructField(ns, item, ns, field, value, PropertyFlags.None);
		}

		/// <summary>A language alternative: one entry per language.</summary>
		void WriteLangEntries(string item, string field, LangEntry[] entries)
		{
			if (entries == null) return;
			string fieldPath = XmpCore.FieldPath(item, ns, field);
			foreach (var entry in entries)
				core.SetLocalizedText(ns, fieldPath, entry.Language, entry.Value ?? "");
		}

		LangEntry[] ReadLangEntries(string item, string field)
		{
			string fieldPath = XmpCore.FieldPath(item, ns, field);
			var entries = new List<LangEntry>();
			int count = core.CountItems(ns, fieldPath);
			for (int i = 1; i <= count; i++)
			{
				string entryPath = XmpCore.ItemPath(fieldPath, i);
				string value, language;
				PropertyFlags flags;
				core.GetProperty(ns, entryPath, out value, out flags);
				core.GetProperty(ns, entryPath + "/?xml:lang", out language, out flags);
				entries.Add(new LangEntry(language, value));
			}
			return entries.ToArray();
		}
	}
}
