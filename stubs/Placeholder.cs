// Stand-in assembly: the engine and plug-ins that the game's code names (see README.md).
