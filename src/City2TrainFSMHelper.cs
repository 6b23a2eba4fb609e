/*
 * Wires six train states into the base state machine and keeps its previous-state id current on
 * each transition. The constructor creates one FSMStateTrain_ object of each kind, FollowingPath,
 * ResetPositionOnRail, TunnelEnter, TunnelIn, TunnelExit and TrainStationExit, all bound to the
 * same train. It registers each one with fsmSystem. Both update overrides only defer to the base.
 */
using UnityEngine;

public class City2TrainFSMHelper : City2CharactorFSMHelper
{
    private FSMStateTrain_FollowingPath stateFollowPath;
    private FSMStateTrain_ResetPositionOnRail stateResetPositionOnRail;
    private FSMStateTrain_TunnelEnter stateTunnelEnter;
    private FSMStateTrain_TunnelIn stateTunnelIn;
    private FSMStateTrain_TunnelExit stateTunnelExit;
    private FSMStateTrain_TrainStationExit stateTrainStationExit;

    public City2TrainFSMHelper(City2Train train) : base(train)
    {
        stateFollowPath = new FSMStateTrain_FollowingPath(train);
        stateResetPositionOnRail = new FSMStateTrain_ResetPositionOnRail(train);
        stateTunnelEnter = new FSMStateTrain_TunnelEnter(train);
        stateTunnelIn = new FSMStateTrain_TunnelIn(train);
        stateTunnelExit = new FSMStateTrain_TunnelExit(train);
        stateTrainStationExit = new FSMStateTrain_TrainStationExit(train);

        // fsmSystem already exists here, since the base constructor runs before this body.
        fsmSystem.AddState(stateFollowPath);
        fsmSystem.AddState(stateResetPositionOnRail);
        fsmSystem.AddState(stateTunnelEnter);
        fsmSystem.AddState(stateTunnelIn);
        fsmSystem.AddState(stateTunnelExit);
        fsmSystem.AddState(stateTrainStationExit);
    }

    public override void OnUpdateFSM()
    {
        base.OnUpdateFSM();
    }
    public override void OnFixedUpdateFSM()
    {
        base.OnFixedUpdateFSM();
    }
    /// <summary>
    /// Stores the id of the state being left as PreviousStateID before the base switch runs.
    /// </summary>
    public override FSMState SetTransitionStateID(int id)
    {
        fsmSystem.PreviousStateID = fsmSystem.CurrentStateID;
        return base.SetTransitionStateID(id);
    }

}
