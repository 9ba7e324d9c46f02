using System;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.Responses
{
  /// <summary>
  /// Base command response payload with another type of response
  /// </summary>
  public abstract class BaseNetworkEventPayload<T> : EventArgs
  {
    /// <summary>
    /// This leaves every property null, with Handled false.
    /// </summary>
    protected BaseNetworkEventPayload()
    { }

    /// <summary>
    /// EventSender is not set here and remains null until assigned elsewhere.
    /// </summary>
    protected BaseNetworkEventPayload(string eventType, T response, string error,
      Exception exception = null, IDictionary<string, object> responseArgs = null)
    {
      EventType = eventType;
      Response = response;
      Error = error;
      Exception = exception;
      ResponseArgs = responseArgs;
    }

    public IDictionary<string, object> ResponseArgs { get; set; }

    public T Response { get; set; }

    /// <summary>
    /// Gets null if there is no error
    /// </summary>
    public string Error { get; set; }
    
    /// <summary>
    /// Gets null if there is no exception
    /// </summary>
    public Exception Exception { get; set; }

    /// <summary>
    /// Gets the object which had initially initiated the event sending.
    /// </summary>
    public object EventSender { get; protected internal set; }

    /// <summary>
    /// Returns event type as it was initially sent
    /// </summary>
    public string EventType { get; protected internal set; }

    /// <summary>
    /// This starts false and is never changed by this class.
    /// </summary>
    public bool Handled { get; set; }
  }
}
