/*
 * One value a quest-giving robot; the name also makes its save tag "QuestCatalog_<name>". The
 * level robots go by the colours of their save tags ("RobotHead_<level>_Yellow"), the
 * introduction has its own.
 */
public enum RobotNames
{
    Tutorial,
    Yellow,
    Blue,
    Purple
}
