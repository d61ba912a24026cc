// The game's enums: popup parameters and results, and the mini-farm games.

public enum SETTING { MAIN, PLAY, MINI_FARM }

public enum SETTING_CLOSE { MAIN, PACK, RESUME }

public enum PLAY_CLOSE { MAIN, PACKAGE, MINIFARM }

public enum PACKAGE_CLOSE { MAIN, PLAY, MINIFARM }

public enum CLEAR { NONE, PACK }

public enum MINI_FARM { NONE = 0, MOLE, EGG, HARVEST }

public enum MINI_FARM_CLOSE { NONE = 0, CONTINUE, RESTART }
