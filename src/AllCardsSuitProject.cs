/*
 * Groups several candidate ways of splitting cards into hands. AddCardListVo appends the same
 * CardListVo object to every project, and AddProjectList copies another group's project references
 * into this one.
 */
using System.Collections.Generic;

public class AllCardsSuitProject
{
    public List<CardsSuitProject> m_project = new List<CardsSuitProject>();

    public void AddCardListVo(CardListVo vo)
    {
        foreach(var item in m_project) {
            item.AddCards(vo);
        }
    }

    public void AddProject(CardsSuitProject project)
    {
        m_project.Add(project);
    }

    public void AddProjectList(AllCardsSuitProject allproject)
    {
        foreach(var item in allproject.m_project){
            AddProject(item);
        }
    }
}
