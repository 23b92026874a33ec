using System.Collections.Specialized;

namespace ResourceOnlyGenerator
{
	/// <summary>
	/// Application settings: the state of the current session, shared by the main form and the
	/// task and report dialogs.
	/// </summary>
	public class AppContextUtility
	{
		/// <summary>Paths of the pictures in the list.</summary>
		public static StringCollection ImagesCollection;

		/// <summary>Paths of the pictures whose files were not found.</summary>
		public static StringCollection ImagesMissingCollection;

		/// <summary>Name of the resource file, without its .resx extension.</summary>
		public static string ResxFileName;

		/// <summary>Directory where the resource files are written.</summary>
		public static string BackupDirectory;

		/// <summary>Directory where the pictures are read from.</summary>
		public static string DirectorySource;

		/*
		 * 
		 * Start an empty session
		 * 
		 */
		public static void Init()
		{
			ImagesCollection		= new StringCollection();
			ImagesMissingCollection	= new StringCollection();
			ResxFileName			= string.Empty;
			BackupDirectory			= string.Empty;
			DirectorySource			= string.Empty;
		}
	}
}
