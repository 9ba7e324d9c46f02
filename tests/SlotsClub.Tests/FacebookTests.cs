using System;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses;
using cyreno.SlotsClub.Assets.Facebook.Scripts.social.Payloads.Responses.Base;
using Xunit;

namespace SlotsClub.Tests
{
    /// <summary>
    /// The rule that the Facebook sign-in, gifts and invites rest on to tell a failure from a success.
    /// </summary>
    public class FacebookTests
    {
        [Fact]
        public void SdkResultsAndResponsesShareOneRuleForAnEmptyError()
        {
            var rules = typeof(FBLoginResponse).Assembly.GetType("cyreno.SlotsClub.Assets.Common.Scripts.SocialManagers.FacebookExtensionMethods", true);
            Func<Type, object, bool> isFailure = (type, result) =>
                (bool)rules.GetMethod("IsNullOrWithError", new[] { type }).Invoke(null, new[] { result });

            Assert.False(isFailure(typeof(FBResult), new FBResult("{}", string.Empty)));
            Assert.False(isFailure(typeof(BaseFBResponse), new FBLoginResponse("{}", string.Empty)));
            Assert.True(isFailure(typeof(FBResult), new FBResult(string.Empty, "refused")));
            Assert.True(isFailure(typeof(BaseFBResponse), new FBLoginResponse(string.Empty, "refused")));
        }
    }
}
