/*
 * Serializes and deserializes, as XML, the ordered list of processors attached to an image pool
 * entry. The data contract serializer is built by MakeSerializer, which takes the runtime types of
 * every IProcessor implementation registered with the service locator as known types. A missing
 * registration leaves a processor type unknown, so serialization fails. The list constructor
 * caches one serializer. Instances made by the parameterless constructor have no cached serializer
 * and build a new one on each Save or ToString. Create and Parse read a collection from a reader
 * or a string, and CanParse checks the root element without reading the whole document.
 */
namespace TeachBench.Models
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Xml;
    using Microsoft.Practices.ServiceLocation;
    using TeachBench.Base;
    using TeachBench.ViewModels;

    /// <summary>
    /// The <see cref="ImageProcessorCollection"/> is a list (ordered <see cref="ICollection{T}"/>) 
	/// of image processors connected to an image pool entry. It is used
	/// for serialization of the processors.
    /// </summary>
    [CollectionDataContract(Name = "ImageProcessors", ItemName = "Processor")]
    class ImageProcessorCollection<ResultType, Format> : Collection<IProcessor<ResultType, Format>> where ResultType : Stemmer.Cvb.INativeHandle, ICloneable
    {
		/// <summary>
		/// Null when the parameterless constructor was used, which is why Save and ToString fall
		/// back to MakeSerializer.
		/// </summary>
		readonly DataContractSerializer ContractSerializer;

		public ImageProcessorCollection() : base() { }

		public ImageProcessorCollection(IList<IProcessor<ResultType, Format>> processors) : base(processors)
		{
			ContractSerializer = MakeSerializer();
		}

		public static ImageProcessorCollection<ResultType, Format> Create(TextReader stream)
		{
			using (XmlReader reader = XmlReader.Create(stream))
			{
				// The "as" cast gives null instead of throwing if the serializer returns some
				// other object.
				return MakeSerializer().ReadObject(reader) as ImageProcessorCollection<ResultType, Format>;
			}
		}

		public static ImageProcessorCollection<ResultType, Format> Create(ProcessablePoolEntry<ResultType, Format> image)
		{
			return new ImageProcessorCollection<ResultType, Format>(image.Processors);
		}

		public void Save(TextWriter stream)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
			// The encoding setting only affects the XML declaration. A TextWriter carries its own
			// encoding, which decides the bytes written.
			settings.Encoding = Encoding.UTF8;
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				(ContractSerializer ?? MakeSerializer()).WriteObject(writer, this);
			}
		}

		public override string ToString()
		{
			// No Encoding is set because a StringBuilder holds UTF-16 text. The declaration
			// written will therefore state UTF-16.
			StringBuilder stream = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				(ContractSerializer ?? MakeSerializer()).WriteObject(writer, this);
			}
			return stream.ToString();
		}

		public static ImageProcessorCollection<ResultType, Format> Parse(string data)
		{
			using (StringReader stream = new StringReader(data))
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					return MakeSerializer().ReadObject(reader) as ImageProcessorCollection<ResultType, Format>;
				}
			}
		}

		public static bool CanParse(string data)
		{
			// A string with no '<' cannot hold an element, so it is rejected before an XML reader
			// is created.
			if(data == null || !data.Contains('<')) // xml needs a <
			{
				return false;
			}


			using (StringReader stream = new StringReader(data))
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					try
					{
						// IsStartObject moves to the first element and checks its name and
						// namespace against the "ImageProcessors" contract. It does not validate
						// the content, so Parse can still fail on a string accepted here.
						return MakeSerializer().IsStartObject(reader);
					}
					catch (XmlException)
					{
						return false;
					}
				}
			}
		}

		private static DataContractSerializer MakeSerializer()
		{
			// The container is queried on every call, so each Parse, CanParse or
			// Create(TextReader) builds a new set of known types.
			Type[] knownTypes = ServiceLocator.Current.GetAllInstances<IProcessor<ResultType, Format>>().Select(p => p.GetType()).ToArray();
			DataContractSerializer contractSerializer = new DataContractSerializer(typeof(ImageProcessorCollection<ResultType, Format>), knownTypes);
			return contractSerializer;
		}
	}
}
