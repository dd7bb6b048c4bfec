/*
 * Saves whole objects to files and loads them back, with a binary formatter and an XML serializer
 * behind one abstract Save/Load pair. Both loaders return default(T), which is null for reference
 * types, when the file does not exist. The binary loader also absorbs deserialization errors. The
 * XML variant can also write to or read from text writers and readers, and can drop namespace
 * declarations.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Text;

namespace Annotate.Core.Util {
	public abstract class GenericSerializer<T> where T : new() {
		public abstract void Save(T value, string path);
		public abstract T Load(string path);
	}

	public class GenericBinaryFormatter<T> : GenericSerializer<T> where T : new() {
		public override void Save(T value, string path) {
			BinaryFormatter formatter = new BinaryFormatter();
			// The Simple assembly style records assembly names without version details, so saved
			// files can still load after the assembly version changes.
			formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			using(FileStream fs = File.Create(path)) {
				formatter.Serialize(fs, value);
			}
		}

		public override T Load(string path) {
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			if(File.Exists(path)) {
				using(FileStream fs = File.OpenRead(path)) {
					try {
						return (T)formatter.Deserialize(fs);
					}
					catch(Exception) {
						// A file that fails to deserialize is closed and deleted, and default(T)
						// is returned. Errors while deleting are ignored.
						try {
							return default(T);
						}
						finally {
							try {
								fs.Close();
								File.Delete(path);
							}
							catch(Exception) {

							}
						}
					}
				}
			}
			return default(T);
		}
	}

	public class GenericXmlSerializer<T> : GenericSerializer<T> where T : new() {
		public Encoding Encoding { get; set; }

		public override void Save(T instance, string path) {
			Save(instance, path, false);
		}

		public void Save(T instance, string path, bool removeNamespaceDeclaration) {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			var serializerNamespaces = GetNamespaces(removeNamespaceDeclaration);

			// A null Encoding falls back to Encoding.Default.
			using(var writer = new StreamWriter(File.Create(path), Encoding ?? Encoding.Default)) {
				serializer.Serialize(writer, instance, serializerNamespaces);
			}
		}

		public void Save(T instance, TextWriter writer) {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			// This overload ignores the Encoding property and the namespace option, so the writer
			// decides the encoding.
			serializer.Serialize(writer, instance);
		}

		private XmlSerializerNamespaces GetNamespaces(bool removeNamespaceDeclaration) {
			var namespaces = new XmlSerializerNamespaces();

			if(removeNamespaceDeclaration) {
				// Mapping an empty prefix to an empty namespace stops XmlSerializer from writing
				// its default xsi and xsd declarations.
				namespaces.Add("", "");
			}
			
			return namespaces;
		}

		public override T Load(string path) {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			if(File.Exists(path)) {
				using(FileStream fs = File.OpenRead(path)) {
					return (T)serializer.Deserialize(fs);
				}
			}
			else {
				return default(T);
			}
		}

		public T Load(TextReader reader) {
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			return (T)serializer.Deserialize(reader);
		}
	}
}
