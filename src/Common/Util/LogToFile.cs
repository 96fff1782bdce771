/*
 * Forwards debug-build log lines to Logger under the uncategorised category and builds timestamped
 * playtime messages. The static folder and file names feed both the path passed to LogDebug and
 * the nested folders that CreateDirectories makes under the user's Documents directory.
 */
using UnityEngine;
using System.IO;
using System;

namespace Common.Util
{
	public class LogToFile
	{
		static public string DocumentsFolder = Environment.GetFolderPath( System.Environment.SpecialFolder.MyDocuments );
		static public string LogFolderName = "CalnemexGameLogs";
		static public string LogFileName = "Client";

		static public void LogDebug( string name, string line, bool force = true )
		{
			if ( Debug.isDebugBuild )
			{
				Logger.Log( line, LoggerCategory.NO_CATEGORY );
			}
		}

		static public void LogTimedMessage( string name, int secondsSinceStartup )
		{
			// The message is local time followed by playtime, so 3725 seconds is printed as the
			// TimeSpan 01:02:05.
			LogToFile.LogDebug( System.IO.Path.Combine( LogFolderName, LogFileName, name ), DateTime.Now.ToLocalTime().ToString() + ", Playtime: " + new TimeSpan( 0, 0, secondsSinceStartup ).ToString(), true );
		}

		static private void CreateDirectories()
		{
			if ( !Directory.Exists( Path.Combine( DocumentsFolder, LogFolderName ) ) )
			{
				DirectoryInfo dirInfo = Directory.CreateDirectory( Path.Combine( DocumentsFolder, LogFolderName ) );
			}

			if ( !Directory.Exists( Path.Combine( DocumentsFolder, LogFolderName, LogFileName ) ) )
			{
				DirectoryInfo dirInfo = Directory.CreateDirectory( Path.Combine( DocumentsFolder, LogFolderName, LogFileName ) );
			}
		}
	}
}
