/*
 * Abstract base for one step in a processing chain whose results are native-handle types such as
 * images or point clouds. Each processor holds a reference to its parent, and GetOutput pulls the
 * parent's output and passes it through Process, so a call on the last step recurses up the
 * parents until it reaches one that overrides GetOutput. Subclasses supply identity, licensing and
 * format checks. The base adds a localized title, an output format text that is refreshed when the
 * parent changes, and Name and Description notices on language changes. Clone makes a deep copy
 * through data contract serialization.
 */
using Stemmer.Cvb;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace TeachBench.Base.ViewModels
{
    [DataContract(Namespace = "ImageProcessors")]
    public abstract class ProcessorNotificationObject<TChild, ResultType, Format> : SerializableNotificationObject, IProcessor<ResultType, Format>
        where TChild : class
        where ResultType : INativeHandle
    {
        /// <summary>
        /// Static fields of a generic type exist once per set of type arguments, so with TChild
        /// being the subclass each subclass gets its own icon pair.
        /// </summary>
        protected static BitmapSource _largeIcon;
        protected static BitmapSource _smallIcon;
        private IProcessor<ResultType, Format> _parentProcessor;

        [Browsable(false)]
        public abstract string Group { get; }

        [Browsable(false)]
        public abstract string ID { get; }

        [Browsable(false)]
        public abstract string Name { get; }


        [Browsable(false)]
        public abstract string Description { get; }

        [Browsable(false)]
        public abstract bool HasLicense { get; }

        [Browsable(false)]
        public abstract bool HasSettings { get; }

        public abstract Format GetOutputFormat();

        public abstract bool IsAcceptableInput(Format check);

        public abstract ResultType Process(ResultType image);

        /// <summary>
        /// The result of the chain up to this processor: the parent's output, processed.
        /// </summary>
        public virtual ResultType GetOutput()
        {
            // A null ParentProcessor makes this throw NullReferenceException; root processors
            // override this method instead.
            return Process(ParentProcessor.GetOutput());
        }

        [Browsable(false)]
        public virtual string SettingsDescription { get { return null; } }

        protected ProcessorNotificationObject()
        {
            // Subscribes only when the running application implements ITeachBenchApp.
            if (Application.Current is ITeachBenchApp app)
                app.LanguageChangedEvent += App_LanguageChangedEvent;
        }

        private void App_LanguageChangedEvent(object sender, EventArgs e)
        {
            OnPropertyChanged(() => this.Description);
            OnPropertyChanged(() => this.Name);
        }

        [Browsable(false)]
        public virtual BitmapSource LargeIcon => _largeIcon;

        [Browsable(false)]
        public virtual BitmapSource SmallIcon => _smallIcon;

        [Browsable(false)]
        public string DescriptionTitle
        {
            get
            {
                // An unlicensed processor gets the localized no-license text appended in
                // parentheses, e.g. a Name of "Blur" becomes "Blur (<localized text>)".
                if (this.HasLicense)
                    return this.Name;
                else
                    return string.Format("{0} ({1})", this.Name, Localization.GetString("ImageProcessorNoLicense"));
            }
        }

        [Browsable(false)]
        public virtual IProcessor<ResultType, Format> ParentProcessor
        {
            get { return _parentProcessor; }
            set
            {
                // The output format text depends on the parent, so a notice is raised only when
                // the reference itself changes.
                if (!object.ReferenceEquals(_parentProcessor, value))
                {
                    _parentProcessor = value;
                    OnPropertyChanged(() => OutputFormatString);
                }
            }
        }

        [Browsable(false)]
        public string OutputFormatString
        {
            get
            {
                // Passes this processor to the value converter as the value, with a null parameter
                // and culture.
                var formatter = new Converters.ImageProcessorOutputConverter();
                return formatter.Convert(this, typeof(string), null, null) as string;
            }
        }

        public virtual object Clone()
        {
            // Writes this object to XML in memory and reads it back, so only data contract members
            // are copied. ParentProcessor is then set by hand, which also raises the
            // OutputFormatString notice on the copy.
            DataContractSerializer ser = new DataContractSerializer(this.GetType());

            StringBuilder sb = new StringBuilder();
            using (var xmlWriter = XmlWriter.Create(sb))
            {
                ser.WriteObject(xmlWriter, this);
            }

            using (var textReader = new StringReader(sb.ToString()))
            {
                var xmlReader = XmlReader.Create(textReader);
                IProcessor<ResultType, Format> outputValue = ser.ReadObject(xmlReader) as IProcessor<ResultType, Format>;
                outputValue.ParentProcessor = this.ParentProcessor;
                return outputValue;
            }
        }
    }
}
