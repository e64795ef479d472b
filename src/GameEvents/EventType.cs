/*
 * Event box kinds, TicketsBox through SpeedBoostBox, numbered from 0.
 */
namespace GameEvents {

    public enum EventType {
        TicketsBox, WeaponBox, MagnetBox, CoinsBox, LevelUpBox, SpeedBoostBox
    }

}
