/*
 * Gives derived classes an integer dirty flag that starts at 0, which equals NoChange in the
 * nested enum.
 */
namespace zenraLix.innUtilsV2
{
    public abstract class IEditable
    {
        public enum DirtyFlagTypes
        {
            NoChange = 0,
            StatusChanged = 1,
            NewFolioItem = 2,
            TemporaryState = 3
        }

        private int dirtyFlag = 0;

        public int DirtyFlag
        {
            get { return dirtyFlag; }
            // The setter accepts any integer, not only the four enum values.
            set { dirtyFlag = value; }
        }
    }

}
