/*
 * Reports every finished guide step to analytics as a custom event named from the step number,
 * once Init has subscribed it.
 */
using UnityEngine;
using Ixberex;
using SydaTia.Game;

public class GuideAnalysis : TMonoSingleton<GuideAnalysis> {

    public GuideAnalysis() {}

    public void Init() {

        TMonoSingleton<GuideMgr>.S.OnGuideStepFinished += SaveGuideToServer;

    }

    private void SaveGuideToServer(int step) {
        TMonoSingleton<DataAnalysisMgr>.S.CustomEventLifeCircleSingle("Guide_" + step + "_Done", null);
    }
}
