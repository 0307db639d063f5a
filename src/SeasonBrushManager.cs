/*
 * Finds brushes by type in seasonBrushes: InitBrush activates and arms the first match, and
 * GetBrush returns the first match, or null if none matches.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;
public class SeasonBrushManager:Singleton<SeasonBrushManager>
{public SeasonBrush[]seasonBrushes;public void InitBrush(SeasonBrushType sbt)
{for(int i=0;i<seasonBrushes.Length;i++)
{if(seasonBrushes[i].seasonBrushType==sbt)
{seasonBrushes[i].gameObject.SetActive(true);seasonBrushes[i].Init();break;}}}
public SeasonBrush GetBrush(SeasonBrushType sbt)
{for(int i=0;i<seasonBrushes.Length;i++)
{if(seasonBrushes[i].seasonBrushType==sbt)
{return seasonBrushes[i];}}return null;}}
