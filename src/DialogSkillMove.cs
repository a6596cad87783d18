/*
 * Fills the grid with one skill row per non-null unit of the given team and passes each row the
 * team and unit, then repositions the grid. Closing destroys the whole dialog.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;


public class DialogSkillMove : MonoBehaviour {
    public GameObject listItemSkillMovePrefab;
    public UIList listGrid;

    #region public methods

    public void Init ( int teamNumber ) {
        TeamInfo team = TeamList.Get( teamNumber );

        listGrid.ClearItems( true );

        foreach ( OwnUnitData unit in UnitList.GetTeamUnitList( teamNumber ) ) {
            // Null entries are skipped, so the grid can have fewer rows than the team list has
            // entries.
            if ( unit == null ) {
                continue;
            }

            UIListItem item = listGrid.CreateItem( listItemSkillMovePrefab );
            ListItemSkillMove slm = item.GetComponent<ListItemSkillMove>();
            slm.Init( team, unit );
        }

        listGrid.Reposition( true, true );
    }

    #endregion

    #region private methods

    void OnClickClose () {
        Destroy( gameObject );
    }

    #endregion
}
