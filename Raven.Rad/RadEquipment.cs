/*
 * Bundles one piece of equipment's setup, status, settings and latest point; its id comes from
 * Setup.
 */
namespace Raven.Rad
{
    public class RadEquipment
    {
        public RadEquipmentSetup Setup;
        public RadEquipmentStatus Status;
        public RadEquipmentSettings Settings;
        public RadEquipmentPointDataECEF LastPoint;

        public ushort Id => Setup.Id;
        /// <summary>
        /// Computed as int so the one-based id cannot wrap: Id 65535 gives 65536.
        /// </summary>
        public int DisplayId => Id + 1;

        public RadEquipment()
        {
            Setup = new RadEquipmentSetup();
            Status = new RadEquipmentStatus();
            Settings = new RadEquipmentSettings();
        }
    }
}
