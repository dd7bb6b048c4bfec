// Stand-in for SE.Halligang.CsXmpToolkit.Schemas.Iptc and ExifAdditional: the IPTC fields of a
// packet (keywords in dc:subject, title, credit) and the additional EXIF field lens (aux:Lens).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SE.Halligang.CsXmpToolkit;

namespace SE.Halligang.CsXmpToolkit.Schemas
{
	public class Iptc
	{
		const string DublinCore = "http://purl.org/dc/elements/1.1/";
		const string Photoshop = "http://ns.adobe.com/photoshop/1.0/";

		readonly KeywordCollection keywords;

		public Iptc(Xmp xmp)
		{
			var core = xmp.XmpCore;
			keywords = new KeywordCollection(core);
			string value;
			PropertyFlags flags;
			core.GetProperty(DublinCore, "title[1]", out value, out flags);
			Title = value;
			core.GetProperty(Photoshop, "Credit", out value, out flags);
			Credit = value;
		}

		/// <summary>The keywords read when the packet was opened; a change is written to the packet at once.</summary>
		public IList<string> Keywords
		{
			get { return keywords; }
		}

		public string Title { get; private set; }

		public string Credit { get; private set; }

		sealed class KeywordCollection : Collection<string>
		{
			readonly XmpCore core;

			public KeywordCollection(XmpCore core)
			{
				this.core = core;
				int count = core.CountItems(DublinCore, "subject");
				for (int i = 1; i <= count; i++)
				{
					string value;
					PropertyFlags flags;
					core.GetProperty(DublinCore, XmpCore.ItemPath("subject", i), out value, out flags);
					Items.Add(value);
				}
			}

			protected override void InsertItem(int index, string item)
			{
				base.InsertItem(index, item);
				Write();
			}

			protected override void SetItem(int index, string item)
			{
				base.SetItem(index, item);
				Write();
			}

			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);
				Write();
			}

			protected override void ClearItems()
			{
				base.ClearItems();
				Write();
			}

			void Write()
			{
				core.DeleteProperty(DublinCore, "subject");
				foreach (var keyword in Items)
					core.AppendBagItem(DublinCore, "subject", keyword);
			}
		}
	}

	public class ExifAdditional
	{
		const string Aux = "http://ns.adobe.com/exif/1.0/aux/";

		public ExifAdditional(Xmp xmp)
		{
			string value;
			PropertyFlags flags;
			xmp.XmpCore.GetProperty(Aux, "Lens", out value, out flags);
			Lens = value;
		}

		public string Lens { get; private set; }
	}
}
