/// <summary>
/// State ids of the character state machines. This is the one id table: City2ObjectAnimalState,
/// City2AnimalState, StateID, Animal_State and StateEvent name the same states with the same
/// numbers.
/// Animals: 1001 UI, 1002 celebrate, 1003 plant berry, 1004-1008 below, 1009 move (walking),
/// 1010 reset, 1011-1014 below, 1015 enter RPM, 1017 building enter, 1018 building wait,
/// 1019 building exit, 1020 building play, 1024 bus get on, 1025 bus get off, 1026 bus in,
/// 1027 boat get on, 1028 boat get off, 1029 boat in.
/// Vehicles: 2001 idle (a bus halted at its stop), 2002 drive, 2003-2005 below, 2007-2010
/// StateEvent, trains 2011 following path, 2012 reset on rail, 2013 tunnel enter, 2014 tunnel in,
/// 2015 tunnel exit, 2016 station exit.
/// </summary>
public static class CharactorState
{
	public const int HideInHome = 1004;
	public const int Vehiclefront = 1005;
	public const int RoamingBetweenWander = 1006;
	public const int TrainStationQueueing = 1007;
	public const int BusWaiting = 1008;
	public const int Move = 1009;
	public const int WaitZebra = 1011;
	public const int RunZebra = 1012;
	public const int AboveZebra = 1013;
	public const int RPMIdle = 1014;

	public const int TrafficIdle = 2001;
	public const int Drive = 2002;
	// The vehicle trigger's spelling of the moving state.
	public const int Fly = Drive;
	public const int TrafficStop = 2003;
	public const int TrafficStart = 2004;
	public const int TrafficWaitZebra = 2005;
}
