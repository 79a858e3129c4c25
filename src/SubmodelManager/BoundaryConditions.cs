namespace LANNOLOR.Amelia.Tools.SubmodelManager
{
    /// <summary>
    /// The boundary condition settings of a split: whether they are generated, whether that has run,
    /// the result file read and the time series file written for each submodel.
    /// </summary>
    public class BoundaryConditions
    {
        public BoundaryConditions()
        {
            // Starts checked, as the check box on the Boundary conditions page does.
            Setup = true;
            Res1DInputFileName = string.Empty;
            Dfs0ResultFileName1 = string.Empty;
            Dfs0ResultFileName2 = string.Empty;
        }

        public bool Setup { get; set; }
        public bool Executed { get; set; }
        public string Res1DInputFileName { get; set; }
        public string Dfs0ResultFileName1 { get; set; }
        public string Dfs0ResultFileName2 { get; set; }
    }
}
