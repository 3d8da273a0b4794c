/*
 * A queue entry that UIQueueData's constructors tag as UI, ENVIRONMENT or OTHER, which decides
 * whether the state pair, the environment state or neither is used. It carries two optional
 * callbacks, each run only when set.
 */
using ES2Types;
using Fentaza.Dreamscapes.Environment;

namespace Fentaza.Dreamscapes.UI {

  /// <summary>
  /// UIQueueData is the dto for ui queueing system
  /// </summary>
  public class UIQueueData {
    public EnumButtonBehavior enumButtonBehaviour;
    public EnumState enumState;
    public EnvironmentStates environmentState;
    public UIQueueType uiQueueType;

    public System.Action actionOnBeforeDequeue;
    public System.Action actionOnDequeue;

    /// <summary>
    /// No state to show: OTHER entries act only through their callbacks.
    /// </summary>
    public UIQueueData() {
      this.uiQueueType = UIQueueType.OTHER;
    }

    public UIQueueData(EnumButtonBehavior enumButtonBehaviour, EnumState enumState) {
      this.enumButtonBehaviour = enumButtonBehaviour;
      this.enumState = enumState;
      this.uiQueueType = UIQueueType.UI;
    }

    public UIQueueData(EnvironmentStates environmentState) {
      this.environmentState = environmentState;
      this.uiQueueType = UIQueueType.ENVIRONMENT;
    }

    /// <summary>
    /// Replaces both callbacks; a null argument turns that step into a no-op.
    /// </summary>
    public void SetDequeueAction(System.Action beforeDequeue, System.Action afterDequeue) {
      actionOnBeforeDequeue = beforeDequeue;
      actionOnDequeue = afterDequeue;
    }

    public void ExecuteBeforeDequeueAction() {
      if (actionOnBeforeDequeue != null) {
        actionOnBeforeDequeue();
      }
    }

    public void ExecuteDequeueAction() {
      if (actionOnDequeue != null) {
        actionOnDequeue();
      }
    }
  }
}
