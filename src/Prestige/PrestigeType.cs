/*
 * Prestige variants, with Guns numbered 0 and Tanks numbered 1.
 */
namespace Prestige {
    public enum PrestigeType {
        Guns,
        Tanks
    }
}
