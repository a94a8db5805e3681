/*
 * Finds plugin DLLs in a folder under the application directory, loads one instance per DLL into a
 * shared AvailablePlugins collection, and disposes them on close. FindPlugins empties the
 * collection and passes each .dll to AddPlugin. AddPlugin loads the assembly, takes the first
 * public concrete type that implements the plugin interface, creates it, sets its Host to this
 * service and calls the parameterless Initialize before storing it. ClosePlugins and ClosePlugin
 * dispose instances and remove them from the collection, and Find and GetAt look entries up by
 * name, path, instance or index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static Cvb.Image;           // needed for PlugIns
namespace MovieInteractive2PlugIn
{
    public class PlugInServices : MovieInteractive2PlugIn.IPlugInHost
    {
        private AvailablePlugins m_colAvailablePlugins = new AvailablePlugins();

        public PlugInServices()
        {
        }

        /// <summary>
        /// Finalizer closes plugins; errors here are ignored because no caller can catch them.
        /// </summary>
        ~PlugInServices()
        {
            try
            {
                ClosePlugins();
            }
            catch (Exception)
            {
            }
        }

        public AvailablePlugins AvailablePlugins
        {
            get
            {
                return m_colAvailablePlugins;
            }
        }

        public void FindPlugins()
        {
            // The folder name is appended straight to the base directory string with no separator
            // added.
            FindPlugins(AppDomain.CurrentDomain.BaseDirectory + "MovieInteractive PlugIns");
        }

        private void FindPlugins(string Path)
        {
            System.IO.FileInfo fileInfo;

            // clear list of availiable plugins
            m_colAvailablePlugins.Clear();

            // check all dlls
            foreach (string enumFileName in System.IO.Directory.GetFiles(Path))
            {
                // add to list if MovieInteractive2Plugin class if found
                fileInfo = new System.IO.FileInfo(enumFileName);
                // The comparison is case-sensitive, so "Filter.dll" is loaded but "Filter.DLL" is
                // skipped.
                if (fileInfo.Extension.Equals(".dll"))
                {
                    AddPlugin(enumFileName);
                }
            }
        }

        public void ClosePlugins()
        {
            // send dispose to all plugins
            foreach (AvailablePlugin p in m_colAvailablePlugins)
            {
                p.Instance.Dispose();
                // Dropping the reference after Dispose means the entry no longer holds the plugin
                // object.
                p.Instance = null;          // release memory
            }

            // clear list
            m_colAvailablePlugins.Clear();
        }

        public void ClosePlugin(AvailablePlugin plugin)
        {
            // send dispose to the given plugin
            foreach (AvailablePlugin p in m_colAvailablePlugins)
            {
                // The match is by reference, so it only finds the very entry object held in the
                // collection.
                if (p == plugin)
                {
                    p.Instance.Dispose();
                    // The break that follows is needed because going on with the foreach after the
                    // collection has changed would throw.
                    m_colAvailablePlugins.Remove(plugin); // remove plugin from interface list
                    break;
                }
            }
        }

        public AvailablePlugin AddPlugin(string FileName)
        {
            // Load happens inside the try, so a bad file shows a message and returns null.
            System.Reflection.Assembly testAssembly = null;
            try
            {
                testAssembly = System.Reflection.Assembly.LoadFrom(FileName);
                // check assembly for registration interface
                foreach (Type testType in testAssembly.GetTypes())
                {
                    // Activator can only create public, non-abstract types, so interfaces and
                    // abstract bases are passed over.
                    if (testType.IsPublic == true && testType.IsAbstract == false)
                    {
                        // The interface is matched by its full name with case ignored.
                        if (testType.GetInterface("MovieInteractive2PlugIn.IMovieInteractive2PlugIn", true) != null)
                        {
                            AvailablePlugin A = new AvailablePlugin();        // create new entry in availiable plugin collection
                            A.AssemblyPath = FileName;
                            // Activator needs a public parameterless constructor, and a missing
                            // one throws into the catch below.
                            A.Instance = (IMovieInteractive2PlugIn)Activator.CreateInstance(testAssembly.GetType(testType.ToString()));
                            // Host is set before Initialize so that the plugin can already call
                            // Feedback while it initializes.
                            A.Instance.Host = this;
                            A.Instance.Initialize();
                            m_colAvailablePlugins.Add(A);
                            // Returning here means only the first matching type in an assembly is
                            // registered.
                            return A;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // A failure in loading, type listing, construction or Initialize lands here, so a
                // plugin whose Initialize throws is never added.
                MessageBox.Show(err.Message);
            }
            testAssembly = null;
            // Null is also returned when the DLL loads but has no matching type.
            return null;
        }

        /// <summary>
        /// Plugin messages are accepted and discarded.
        /// </summary>
        public void Feedback(string Feedback, IMovieInteractive2PlugIn Plugin)
        {
        }
    }


    /// <summary>
    /// Collection class for the avairable plugins 
    /// </summary>
    public class AvailablePlugins : System.Collections.CollectionBase
    {
        public void Add(AvailablePlugin pluginToAdd)
        {
            List.Add(pluginToAdd);
        }

        public void Remove(AvailablePlugin pluginToRemove)
        {
            List.Remove(pluginToRemove);
        }

        public AvailablePlugin Find(string pluginNameOrPath)
        {
            AvailablePlugin A = null;
            foreach (AvailablePlugin obj in this.List)
            {
                // The name is tested before the path, the comparison is case-sensitive, and the
                // first match wins.
                if (obj.Instance.Name.Equals(pluginNameOrPath) || obj.AssemblyPath.Equals(pluginNameOrPath))
                {
                    A = (AvailablePlugin)obj;
                    break;
                }
            }
            return A;
        }

        public AvailablePlugin Find(IMovieInteractive2PlugIn plugin)
        {
            AvailablePlugin A = null;
            foreach (AvailablePlugin obj in this.List)
            {
                if (obj.Instance == plugin)
                {
                    A = (AvailablePlugin)obj;
                    break;
                }
            }
            return A;
        }

        /// <summary>
        /// An index outside the list gives null instead of throwing: with three entries, GetAt(3)
        /// and GetAt(-1) both return null, while GetAt(2) returns the last entry.
        /// </summary>
        public AvailablePlugin GetAt(int index)
        {
            if (index < 0)
            {
                return null;
            }
            if (index >= List.Count)
            {
                return null;
            }
            return (AvailablePlugin)List[index];
        }
    }

    /// <summary>
    /// Stores a dynamically loaded plugin an its path in the filesystem
    /// </summary> 
    public class AvailablePlugin
    {
        private IMovieInteractive2PlugIn myInstance;
        public IMovieInteractive2PlugIn Instance
        {
            get
            {
                return myInstance;
            }
            set
            {
                myInstance = value;
            }
        }

        private string myAssemblyPath = "";
        public string AssemblyPath
        {
            get
            {
                return myAssemblyPath;
            }
            set
            {
                myAssemblyPath = value;
            }
        }
    }
}
