/*
 * Passes either a scenario still or a daily panel to another scene, never both: each setter nulls
 * the other field. The view type defaults to DailyPanel and is not changed by the setters, so it
 * must be set separately.
 */
using UnityEngine;

namespace App.Data {
    public class CollectionDataTransfer : SceneDataTransfer<CollectionDataTransfer> {

    private App.Model.ScenarioStill still;
    private App.Model.DailyPanel panel;

    public ViewType type = ViewType.DailyPanel;

    public enum ViewType {
        ScenarioStill,
        DailyPanel
    }

    public App.Model.ScenarioStill Still {
        get { return still; }
        set {
            still = value;
            panel = null;
        }
    }

    public App.Model.DailyPanel Panel {
        get { return panel;  }
        set {
            panel = value;
            still = null;
        }
    }
}

}
