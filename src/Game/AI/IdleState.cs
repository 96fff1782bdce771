/*
 * State for IDLE that adds no behaviour beyond its StateId.
 */
using Common.FiniteStateMachine;

namespace Game.AI {
    public class IdleState : FSMState<BaseAI, AISTATES> {

        public override AISTATES StateId {
            get {return AISTATES.IDLE;}
        }
    }
}
