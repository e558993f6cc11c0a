/*
 * Pairs one Building with one BuildingUsed in a single object. The constructor creates neither, so
 * both are null until assigned, and nothing checks that the two share a bid.
 */
namespace LTax4.Models
{
    public class BuildingData
    {
        private Building _building;
        private BuildingUsed _buildingUsed;

        public BuildingData()
        {
        }

        public Building buidling
        {
            get
            {
                return this._building;
            }
            set
            {
                this._building = value;
            }
        }

        public BuildingUsed bu
        {
            get
            {
                return this._buildingUsed;
            }
            set
            {
                this._buildingUsed = value;
            }
        }
    }
}
