/*
 * What a town construction (ConstructableObject) is: a pilot's home, a workplace where pilots
 * gather, or a decoration.
 */
public enum ObjectType
{
    Home,
    Work,
    Decoration
}
