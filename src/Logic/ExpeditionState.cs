/*
 * Names the four states an expedition can be in.
 */
namespace ElleLia.VF.Raids.Logic {
    public enum ExpeditionState {
        Waiting,
        Running,
        Resetting,
        Done
    }
}
