/*
 * Abstract base for file loggers that also send their file to a server. It adds a send trigger and
 * an abstract SendToServer to BaseFileLogger. Its constructor passes all file and logging settings
 * up the chain, then stores the send trigger.
 */
namespace BRIRENEX.Common.Logging
{
	public abstract class BaseRemoteFileLogger : BaseFileLogger, ILogger, IFileLogger, IRemoteFileLogger
	{
		#region | Constants |

		/// <summary>
		/// Matches the sendTrigger default argument, which is written out as a literal rather than
		/// taken from this constant.
		/// </summary>
		public const FileSendTriggerType DefaultSendTriggerType = FileSendTriggerType.MaxFileSize;

		#endregion

		#region | IRemoteFileLogger |

		public virtual FileSendTriggerType SendTrigger { get; protected set; }

		abstract public void SendToServer();

		#endregion


		#region | Instance members |

		protected BaseRemoteFileLogger(string fileName, string directoryPath, LogSourceType sourceType = LogSourceType.Trace, LogTargetType targetType = LogTargetType.File, FileBackupTriggerType backupTrigger = FileBackupTriggerType.MaxFileSize, FileSendTriggerType sendTrigger = FileSendTriggerType.MaxFileSize, bool isAutoTimeStamp = true, string timeStampFormat = "HH:mm d/M/yyyy")
			: base (fileName, directoryPath, sourceType, targetType, backupTrigger, isAutoTimeStamp, timeStampFormat)
		{
			SendTrigger = sendTrigger;
		}

		#endregion
	}
}
