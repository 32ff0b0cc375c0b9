/*
 * Named tutorials numbered zero to fourteen in declared order; the members are upper case, so
 * ToString yields names such as BATTLE1 or FOCUS_TILES.
 */
namespace PRIDEREN.Service
{
    public enum TutorialName
    {
        BATTLE1 = 0,
        PREFIGHT = 1,
        BATTLE2 = 2,
        LOOTING = 3,
        FOCUS_TILES = 4,
        BONUS_TILES = 5,
        REPUTATION = 6,
        MULTIPLAYER = 7,
        REINFORCEMENT_TILES = 8,
        WORLDS_NAVIGATION = 9,
        FORGE = 10,
        RANDOM_BATTLES = 11,
        SIDE_QUESTS = 12,
        FIRST_PLAY_WORLD_MAP = 13,
        CHARACTER_SCREEN = 14
    }
}
