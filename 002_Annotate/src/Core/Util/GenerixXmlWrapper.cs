/*
 * Static shortcuts that build a GenericXmlSerializer on each call to save or load an object as
 * XML, either to a file path or through a text writer or reader. The class constraint means a
 * missing file loads as null.
 */
namespace Annotate.Core.Util {
	using System.IO;

	public static class WriteExtensions {
		public static void Save<T>(T instance, string path) where T : class, new() {
			var converter = new GenericXmlSerializer<T>();
			converter.Save(instance, path);
		}

		public static void Save<T>(T instance, TextWriter writer) where T : class, new() {
			var converter = new GenericXmlSerializer<T>();
			converter.Save(instance, writer);
		}
	}

	public class Loader {
		public static T Load<T>(string path) where T : class, new() {
			var converter = new GenericXmlSerializer<T>();
			return converter.Load(path);
		}

		public static T Load<T>(TextReader reader) where T : class, new() {
			var converter = new GenericXmlSerializer<T>();
			return converter.Load(reader);
		} 
	}
}
