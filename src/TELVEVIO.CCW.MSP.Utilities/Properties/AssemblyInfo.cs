using TELVEVIO.CCW.MSP.Utilities;

// The CCW shell version that CCWVersion reads its registry keys under.
[assembly: CCWShellVersion("8.0.0")]
