/*
 * Serializable holder for four strings: an account name, its password, a project name and a
 * machine code.
 */
using System;

namespace ZenviBex.ContractDataEntity
{
    [Serializable]
    public class ProjectMonitorServerObject
    {
        public string RENVETOAccount { set; get; }
        public string RENVETOAccountPassword { set; get; }
        public string ProjectName { set; get; }
        public string PCMachineCode { set; get; }
    }
}
