// Stand-in for the AdWords conversion-tracking plug-in: the ad service is not on these machines. Calls are accepted and logged.
using System;

namespace cyreno.SlotsClub.Assets.Plugins
{
    public static class AdWordsManager
    {
        public static void RegisterInstall()
        {
            Console.WriteLine("[AdWords] RegisterInstall");
        }
    }
}
