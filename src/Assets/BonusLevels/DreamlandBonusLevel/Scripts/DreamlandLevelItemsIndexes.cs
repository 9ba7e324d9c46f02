/*
 * Item kinds: flowers 0 to 4 index the flower holder's five-slot tally, while the mushroom's -2
 * lies outside it and apart from the -1 reset marker.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts
{
    public class DreamlandLevelItemsIndexes
    {
        public const int Mashroom = -2;
        public const int BlueFlower = 0;
        public const int DeisyFlower = 1;
        public const int LionFlower = 2;
        public const int PurpleFlower = 3;
        public const int RoseFlower = 4;
    }
}
