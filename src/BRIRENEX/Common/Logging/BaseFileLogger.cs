/*
 * Abstract base for loggers that write to a file. It extends BaseLogger with a file name, a
 * directory, a maximum size and a backup trigger, and leaves saving and loading the file to
 * derived classes. The constructor first passes the target, source and time-stamp settings to
 * BaseLogger, then records the file settings.
 */
using BRIRENEX.Common.Logger.Base;

namespace BRIRENEX.Common.Logging
{
	public abstract class BaseFileLogger : BaseLogger, ILogger, IFileLogger
	{
		#region | Constants |

		/// <summary>
		/// These defaults repeat the constructor's default arguments as literals, so changing one
		/// does not change the other.
		/// </summary>
		public const LogTargetType DefaultTargetType = LogTargetType.File;
		public const LogSourceType DefaultSourceType = LogSourceType.Trace;
		public const FileBackupTriggerType DefaultBackupTriggerType = FileBackupTriggerType.MaxFileSize;

		#endregion


		#region | IFileLogger |

		public virtual string FileName { get; protected set; }
		public virtual string DirectoryPath { get; protected set; }
		public virtual long MaxFileSize { get; protected set; }
		public virtual FileBackupTriggerType BackupTrigger { get; protected set; }

		abstract public void SaveToFile();
		abstract public void LoadFromFile();

		#endregion


		#region | Instance members |

		protected BaseFileLogger(string fileName, string directoryPath, LogSourceType sourceType = LogSourceType.Trace, LogTargetType targetType = LogTargetType.File, FileBackupTriggerType backupTrigger = FileBackupTriggerType.MaxFileSize, bool isAutoTimeStamp = true, string timeStampFormat = "HH:mm d/M/yyyy")
			: base (targetType, sourceType, isAutoTimeStamp, timeStampFormat)
		{
			FileName = fileName;
			DirectoryPath = directoryPath;
			BackupTrigger = backupTrigger;
		}

		#endregion
	}
}
