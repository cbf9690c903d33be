global using GameState = GameController.GameState;
global using DayState = DayTimeController.DayState;
global using TimeState = DayTimeController.DayState;
global using DayTimeState = DayTimeController.DayState;
