using System;
using System.Windows.Forms;

using PWGVEHICLELIST;

namespace AvailableVehiclesForm
{
    /// <summary>
    /// Shows the vehicles of a vehicle list (.LST) in a grid.
    /// </summary>
    public partial class AvailableVehiclesForm : Form
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="editable">false shows the list read-only.</param>
        public AvailableVehiclesForm(bool editable)
        {
            InitializeComponent();
            dataGridViewVehicles.ReadOnly = !editable;
        }

        /// <summary>
        /// The key of the title; kept in the Tag of the title, so a change of language translates
        /// it again.
        /// </summary>
        public string TitleIDS
        {
            set
            {
                labelTitle.Tag = value;
                labelTitle.Text = value;
            }
        }

        /// <summary>
        /// The full path of the vehicle list (.LST) to show; its rows replace the rows shown.
        /// </summary>
        public string VehiclesFileName
        {
            set
            {
                s_VEHICLE_FILE l_vehicleFile = new s_VEHICLE_FILE("");
                new PWGVehicleList().LoadFromFile(value, ref l_vehicleFile);

                dataGridViewVehicles.Rows.Clear();
                foreach (s_VEHICLE l_vehicle in l_vehicleFile.Vehicles)
                    dataGridViewVehicles.Rows.Add(l_vehicle.Brand, l_vehicle.Model, l_vehicle.ModelDesc, l_vehicle.Engine, l_vehicle.EngineDesc,
                                                  l_vehicle.HP, l_vehicle.Fuel, l_vehicle.ECUModel, l_vehicle.ECUVersion);
            }
        }

        /// <summary>
        /// Sets the translation library and translates the title.
        /// </summary>
        /// <param name="LOC">The translation library.</param>
        public void SetTranslate(TRANSLATE.Translate LOC)
        {
            labelTitle.Text = LOC.GetString((string)labelTitle.Tag);
        }

        // -------------------------------------------------------------------------------------------
        private void AvailableVehiclesForm_Shown(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;
        }
    }//class AvailableVehiclesForm
}//namespace
