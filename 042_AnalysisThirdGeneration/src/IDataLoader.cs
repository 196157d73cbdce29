/*
 * Contract for loading a capture file and turning it into OneGroupData packets; in both loaders,
 * ParGroupDatas drives the other three methods.
 */
using System.Collections.Generic;

namespace AnalysisThirdGeneration
{
    interface IDataLoader
    {
        void LoadFile(string filename);
        string GetNextData();
        OneGroupData PhaseData(string data);

        List<OneGroupData> ParGroupDatas(string filename);
    }
}
