/*
 * Carries the details of one share action: its kind, an access token and optional numeric details.
 */
namespace cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base
{
  public class ShareActionData
  {
    /// <summary>
    /// Optional arguments left out stay null, so only the details that apply to a given share need
    /// to be passed.
    /// </summary>
    public ShareActionData(ShareAction shareAction, string accessToken, int? winAmount = null, int? level = null, int? slotMachineId = null, int? bonusLevelId = null)
    {
      ShareAction = shareAction;
      AccessToken = accessToken;
      WinAmount = winAmount;
      Level = level;
      SlotMachineId = slotMachineId;
      BonusLevelId = bonusLevelId;
    }

    public ShareAction ShareAction { get; private set; }
    public string AccessToken { get; private set; }
    public int? WinAmount { get; private set; }
    public int? Level { get; private set; }
    public int? SlotMachineId { get; private set; }
    public int? BonusLevelId { get; private set; }

    public string TriggerAction { get; set; }
    public string DialogTrigger { get; set; }

    /// <summary>
    /// The token is the only constructor-set value that can be replaced after construction.
    /// </summary>
    public void UpdateAccessToken(string newAccessToken)
    {
      AccessToken = newAccessToken;
    }
  }
}
