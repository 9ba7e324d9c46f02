using System;
using System.Text.RegularExpressions;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Messaging;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Routing
{
	[MessengerConsumer(typeof(IGameRouter), true, false, true, InstantiateOnRegistration = true)]
	public class GameRouter : IGameRouter
	{
		private const string ElementNamePattern = @"(?<=slotsclub://com.cyreno.slotsclub/)\w+\b";
		/// <summary>
		/// Matches from an opening brace up to, but not including, the next pipe; the brace stays
		/// in the result.
		/// </summary>
		private const string DataPattern = @"\{\s*((.(?!\s{2,}))+\S)(?=\|)";

		/// <summary>
		/// This method is effective only if invoked before class instantiation for the first time
		/// In that case it will guarantee subscription, meanwhile we might miss route request
		/// </summary>
		public void Subscribe()
		{
			Singleton<IMessenger, Messenger>.Default.Subscribe<GameRouterPayload>(OnGameRouteRequested);
		}

		private void OnGameRouteRequested(GameRouterPayload payload)
		{
			// A null or empty route is only logged; nothing is published.
			if (payload.RouteStr.IsNullOrEmpty())
			{
				LogHelper.Log(LogOperationType.Trace, payload.ToString());
				return;
			}
			
			// http://answers.unity3d.com/questions/445997/javascript-unescapeurl-bug-with-and-dashes.html
			var routeStr = payload.RouteStr.Replace(@"\/", "/");
			// in winPhone deeplinks with clubs symbol decode and not encode!!! (tried WWW.EscapeURL with no luck)
			var unescapedUrl = WWW.UnEscapeURL(routeStr);
			
			// parse element name from string
			var elementName = ParseElementName(unescapedUrl);
			// Unknown or missing element names are dropped without logging.
			var elementValue = GameElements.GamePayloads.GetValueOrDefault(elementName);
			if (elementValue == null)
			{
				return;
			}

			// With no match the factory receives an empty string, never null.
			var elementArgs = ParseElementArgs(unescapedUrl);
			var payloadElement = elementValue(elementArgs);
			Singleton<IMessenger, Messenger>.Default.Publish(payloadElement);
		}

		private static string ParseElementName(string routeStr)
		{
			// Only the first match counts; later element names in the same string are ignored.
			var elementNameMatches = Regex.Matches(routeStr, ElementNamePattern);
			var elementName = string.Empty;
			if (elementNameMatches.Count > 0)
			{
				elementName = elementNameMatches[0].Value;
			}

			return elementName;
		}

		private static string ParseElementArgs(string routeStr)
		{
			var elementArgs = Regex.Matches(routeStr, DataPattern);
			var elementArgsValue = string.Empty;
			if (elementArgs.Count > 0)
			{
				elementArgsValue = elementArgs[0].Value;
			}

			return elementArgsValue;
		}
	}
}
