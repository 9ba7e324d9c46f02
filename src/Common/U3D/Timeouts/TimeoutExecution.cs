/*
 * Counts down one timeout and publishes a TimeoutRequestExecution for its request when it expires.
 * Initialize starts the count, and either firing or CancelTimeout destroys the component, so each
 * instance fires at most once.
 */
using System;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads.TimeoutRequests;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Timeouts
{
	public class TimeoutExecution : MonoBehaviorBase
	{
		private bool _isExecuting;
		private float _timeoutSecs;
		private float _currentTimeoutTimer;
		private TimeoutRequest _timeoutRequest;
		
		public TimeoutExecution()
		{
		}
		
		public Guid TimeoutId { get; private set; }
		
		public void Initialize(TimeoutRequest timeoutRequest)
		{
			_timeoutSecs = timeoutRequest.TimeoutSecs;
			_timeoutRequest = timeoutRequest;
			TimeoutId = timeoutRequest.TimeoutId;
			
			// With a TimeoutSecs of zero or less, the timeout fires on the first Update.
			_currentTimeoutTimer = 0;
			_isExecuting = true;
		}

		public void CancelTimeout()
		{
			_isExecuting = false;
			
			Destroy(this);
		}
		
		protected void Update()
		{
			if (_isExecuting)
			{
				// Uses scaled frame time, so counting pauses while Time.timeScale is 0; a 2-second
				// timeout at 60 fps fires after about 120 frames.
				_currentTimeoutTimer += Time.deltaTime;
				
				if (_currentTimeoutTimer >= _timeoutSecs)
				{
					try
					{
						Singleton<IMessenger, Messenger>.Default.Publish(new TimeoutRequestExecution(_timeoutRequest));
					}
					catch (Exception exception)
					{
						LogHelper.LogException(LogOperationType.Trace, "error at TimeoutExecution!", exception, LogTarget.Console | LogTarget.File);
					}
					finally
					{
						Destroy(this);
					}
				}
			}
		}
	}
}
