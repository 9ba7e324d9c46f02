/*
 * Buffers log messages as JSON lines in a local text file and ships them to a server in batches.
 * Subclasses call WriteLogToFile, and every 22nd write runs CheckAndSendLog. Once ten seconds have
 * passed since the last upload and the file has reached 65536 bytes, that check moves the file to
 * a timestamped copy and starts an asynchronous read of it. The text arrives in OnReadCompleted
 * and goes to the subclass's SendLogDataToServer, whose reply is expected to call DeleteLogFile;
 * that call deletes the sent file and starts the next queued copy. Copies left from earlier runs
 * are queued by the file-based constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Logger.Interfaces;
using BRIRENEX.Common.Logger.Messages;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Logging;
using UnityEngine;

namespace BRIRENEX.Common.Logger.Base
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public abstract class BaseLogger : IReadFileCallback, IBaseLogger
	{
		/// <summary>
		/// Shared by every logger instance; WriteLogToFile copies these onto each message at write
		/// time, so set them before logging.
		/// </summary>
		public static string ClientVersion {get; set;}

		public static string ClientPlatform {get; set;}
	

		/// <summary>
		/// Suffix for copies of the primary file: the base name, an underscore, this time and .txt,
		/// which matches the pattern the constructor queues.
		/// </summary>
		private const string FileCopySuffixDateFormat = @"H_mm_ss_ff_d_M_yyyy";
		private const string FileFormatSuffix = @".txt";
		private readonly string _fileName;
		/// <summary>
		/// Path of the file currently being uploaded; DeleteLogFile removes this one.
		/// </summary>
		private string _pendingfilePath;

		protected const string TimeFormat = @"HH:mm d/M/yyyy";
		
		protected const int MaxLogsTillServerSend = 20;

		protected const float TimeMarginBetweenSendingSecs = 10.0f;

		/// <summary>
		/// Size at which the primary file is handed off for upload, and also the chunk size for
		/// reading.
		/// </summary>
		protected const int MaxFileSizeBytes = 65536;

		protected int LogCounter;

		protected LogSourceType LoggerLogType; //totally arbitrary...

		/// <summary>
		/// Starts at DateTime.MinValue, so the first check is never held back by the ten-second
		/// margin.
		/// </summary>
		private DateTime _sendToServerTryTime;

		/// <summary>
		/// Copies waiting for upload after the current one; one is started per DeleteLogFile call.
		/// </summary>
		private readonly Queue<string> _pendingLogFilesQueue;

		protected BaseLogger(LogSourceType logType, string fileName)
		{
			_pendingLogFilesQueue = new Queue<string>();

			LoggerLogType = logType;
			TargetType = LogTargetType.File;
			IsAutoTimeStamp = true;
			TimeStampFormat = TimeFormat;
			_fileName = fileName;
			// With no local-folder helper registered the logger cannot be built and the
			// constructor throws.
			var localFolders = IocManager.Default.Resolve<ILocalFolders>();
			if (localFolders == null)
			{
				Log(@"BaseLogger -> localFolders is NULL!",false);
				throw new DirectoryNotFoundException(@"Cannot resolve 'LocalFolders' helper instance.");
			}
			LocalFolderPath = localFolders.LocalFolder;
			LogFilePath = Path.Combine(LocalFolderPath, fileName + FileFormatSuffix);
			Log(string.Format("BaseLogger: LogFilePath: {0}", LogFilePath), false);

			var localFolder = new DirectoryInfo(LocalFolderPath);
			// Names of the form base name plus underscore are copies a previous run did not finish
			// uploading; the primary .txt file does not match this pattern.
			var logFiles = localFolder.GetFiles($"{_fileName}_*");

			//
			// Order of enqueue is no important as the locally stored files aren't those with the latest exceptions.
			//
			foreach (var file in logFiles)
			{
				_pendingLogFilesQueue.Enqueue(file.FullName);
			}
		}


		/// <summary>
		/// For loggers that pick their file themselves: no file is opened or queued here.
		/// </summary>
		protected BaseLogger(LogTargetType targetType, LogSourceType sourceType, bool isAutoTimeStamp, string timeStampFormat)
		{
			_pendingLogFilesQueue = new Queue<string>();

			LoggerLogType = sourceType;
			TargetType = targetType;
			IsAutoTimeStamp = isAutoTimeStamp;
			TimeStampFormat = timeStampFormat;
		}

		public LogTargetType TargetType { get; private set; }

		public bool IsAutoTimeStamp { get; private set; }

		public string TimeStampFormat { get; private set; }

		private GameObject _asyncTaskGameObject;
		private readonly object _locker = new object();
		protected GameObject AsyncTaskGameObject
		{
			get
			{
				// Created once under the lock; every send adds another ReadFileTask component to
				// this same object.
				return _locker.InitWithLock(ref _asyncTaskGameObject, () => _asyncTaskGameObject = new GameObject(@"BaseLoggerAsyncTaskHolder"));
			}
		}

		public string LocalFolderPath
		{
			get;
			set;
		}

		public string LogFilePath
		{
			get;
			set;
		}

		protected virtual void Log(string msg, bool isError)
		{
			if (isError)
			{
				msg = $"<b><color='red'>{msg}</color></b>";
			}
			UnityEngine.Debug.Log(msg);
		}

        public string GetLogFileDataTest()
        {
           // Reads the whole primary file on the calling thread; a missing file gives an empty
           // string.
           var str = ReadAllTextSynchronous(LogFilePath);

            return str;
        }
		
		private void SendLogToServerIfNeeded()
		{

			//helps to limit disk access.
			if (LogCounter > MaxLogsTillServerSend)
			{
				LogCounter = 0;
				CheckAndSendLog();
			}
			else
			{
				LogCounter++;
			}
		}
		
		protected void CheckAndSendLog()
		{
			var timeSpan = DateTime.Now - _sendToServerTryTime;
			// Skips until ten seconds after the last read stamped in OnReadCompleted; a file below
			// 65536 bytes is left to keep growing.
			if (timeSpan.TotalSeconds < TimeMarginBetweenSendingSecs)
			{
				return;
			}

			try
			{
				var logFile = new FileInfo(LogFilePath);
				if (logFile.Exists)
				{
					Log($"at BaseLogger: at SendLogToServerIfNeeded: LoggerType = {LoggerLogType}  file exists - length =  {logFile.Length}", false);
					if (logFile.Length >= MaxFileSizeBytes)
					{
						SendPrimaryLogFileToServer();
					}
				}
				else
				{
					Log("Log file doesn't exists!",true);
				}
			}
			catch (Exception e)
			{
				Log($"at BaseLogger: at SendExceptionToServerIfNeeded: LoggerType = {LoggerLogType} exception: {e.Message} \nStackTrace: {e.StackTrace}", true);
			}
		}

		private void SendFileContentToServer(string filePath)
		{
			// The file being sent is the one the server's reply deletes (see DeleteLogFile).
			_pendingfilePath = filePath;
			var readTask = AsyncTaskGameObject.AddComponent<ReadFileTask>();
			// Hands this logger to the task as the read callback, with 65536 as the size argument.
			readTask.Initialize(filePath, MaxFileSizeBytes, this);
			readTask.Execute();                        
		}

		public void OnReadCompleted(string resultStr)
		{
			// Only a read of two or more characters is sent and stamps the attempt time, so the
			// ten-second wait in CheckAndSendLog starts from the last real read, not from the last
			// check.
			if (resultStr.Length < 2) //not necessary but extra protection. maybe a New Line or something. that wouldn't make much sense
			{
				return;
			}

			_sendToServerTryTime = DateTime.Now;
			SendLogDataToServer(resultStr);
		}

		/// <summary>
		/// Uploads the text read from a log file; the server's reply is expected to call
		/// DeleteLogFile.
		/// </summary>
		protected abstract void SendLogDataToServer(string logData);

		protected void DeleteLogFile(bool isErroneous)
		{
			try
			{
				// An erroneous reply keeps the file on disk; either way the next queued copy is
				// started.
				if (!isErroneous) DeleteFile(_pendingfilePath);
				HandleNextLogFile();
			}
			catch (Exception e)
			{
				Log($"at BaseLogger: at OnUserLogEvent: LoggerType = {LoggerLogType} exception: {e.Message}", true);
			}
		}
		
		private void HandleNextLogFile()
		{
			if (_pendingLogFilesQueue.Count == 0)
			{
				return; //nothing to do...
			}

			// Skips null or empty entries; the first non-empty path becomes the pending file.
			while (_pendingLogFilesQueue.Count > 0)
			{
				_pendingfilePath = _pendingLogFilesQueue.Dequeue();
				if (!_pendingfilePath.IsNullOrEmpty())
				{
					break;
				}
			}
			SendFileContentToServer(_pendingfilePath);
		}

		protected void SendPrimaryLogFileToServer()
		{
			var logFile = new FileInfo(LogFilePath);
			if (!logFile.Exists)
			{
				// Without a primary file, the backlog of queued copies is processed instead.
				HandleNextLogFile();
				return;
			}

			var path = Path.Combine(LocalFolderPath, _fileName);
			var copyLogFilePath = path + "_" + DateTime.Now.ToString(FileCopySuffixDateFormat) + FileFormatSuffix;
			// Copy, then delete, so the next WriteLogToFile starts a fresh file with its opening
			// bracket while the copy is uploaded; the copy's name lets a later run queue it again
			// if it is never deleted.
			logFile.CopyTo(copyLogFilePath);

			DeleteFile(LogFilePath);

			SendFileContentToServer(copyLogFilePath);
		}
		
		protected void WriteLogToFile(BaseLogMessage logMessage)
		{
			// ReSharper disable once AssignNullToNotNullAttribute
			try
			{
				// The stamp always uses TimeFormat, not the TimeStampFormat property.
				logMessage.TimeStamp = DateTime.Now.ToString(TimeFormat);
				logMessage.ClientVersion = ClientVersion;
				logMessage.ClientPlatform = ClientPlatform;

				var logMessageStr = JsonSerializer.CreateJson(logMessage);

				if (!Directory.Exists(LocalFolderPath))
				{
					Directory.CreateDirectory(LocalFolderPath);
				}

				var logFile = new FileInfo(LogFilePath);
				// A new or empty file gets an opening '[' line; each message is then appended as
				// one JSON object followed by a comma, and no closing bracket is written here.
				if (!logFile.Exists)
				{
					using (var writer = logFile.CreateText())
					{
						writer.WriteLine("[");
						writer.Flush();
					}
				}
				else
				{
					if (logFile.Length == 0L)
					{
						using (var writer = logFile.AppendText())
						{
							writer.WriteLine("[");
							writer.Flush();
						}
					}
				}

				using (var writer = logFile.AppendText())
				{
					writer.WriteLine("{0},", logMessageStr);
					writer.Flush();
				}
			}
			catch (Exception e)
			{
				Log($"at BaseLogger: at WriteLogToFile: LoggerType = {LoggerLogType} exception: {e.Message}", true);
			}
			finally
			{
				// Runs even when the write fails, so the counter still advances.
				SendLogToServerIfNeeded();
			}
		}

		/// <summary>
		/// data arrives as chunks (for memory sensitive reason). 
		/// </summary>
		/// <returns>gets all data from file synchronously</returns>
		private string ReadAllTextSynchronous(string logFilePath)
		{
			string resultStr = string.Empty;
			try
			{
				var logFile = new FileInfo(logFilePath);
				if (logFile.Exists)
				{
					using (var logStream = new FileStream(logFilePath, FileMode.Open))
					{
						var data = new byte[MaxFileSizeBytes];
						int bytesRead;
						// Reads in 65536-byte chunks and appends each decoded chunk; a read error
						// is logged and yields whatever was built so far, empty if it failed at
						// once.
						while ((bytesRead = logStream.Read(data, 0, data.Length)) > 0)
						{
							resultStr += Encoding.GetEncoding("utf-8").GetString(data, 0, bytesRead);
						}
					}
				}
			}
			catch (Exception e)
			{
				Log($"There was an error reading log file! LogFilePath = {LogFilePath}\n{e}", true);
			}
			return resultStr;
		}

		private void DeleteFile(string logFilePath)
		{
			try
			{
				var logFile = new FileInfo(logFilePath);
				// A missing file is not an error; other failures are logged and swallowed.
				if (logFile.Exists)
				{
					logFile.Delete();
				}
			}
			catch (Exception e)
			{
				Log($"There was an error deleting the log file! LogFilePath = {LogFilePath}\n{e}", true);
			}
		}
	}
}
