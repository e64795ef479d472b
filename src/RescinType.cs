/// <summary>
/// RescinType values, nineteen members, with Unicorn pinned to 0 and each later one higher, ending
/// at 18.
/// </summary>
public enum RescinType
{
    Unicorn = 0,
    Spinner,
    Princess,
    Factory,
    Weapon,
    Shark,
    Watermelon,
    Cupcakes,
    Pizza,
    Strawberry,
    Candy,
    Dino,
    Pancake,
    Heroes,
    Knifes,
    Soccer,
    Insect,
    Bottle,
    Fortnite
}
