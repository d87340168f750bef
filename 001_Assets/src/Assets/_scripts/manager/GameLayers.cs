public enum GameLayers {
	Interact=13,//deco, people, moving objects and bikers
	DeactivatedObj=16//static layer, for objects that are out of the game
}
