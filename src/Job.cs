/*
 * Keeps a first-in, first-out queue of job types. GetJob peeks at the oldest without removing it
 * and returns JOB_NONE when the queue is empty. Dequeue drops that job once it is handled and does
 * nothing when the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Job
{
	public enum JOB_TYPE
	{
		JOB_NONE = -1,
		JOB_ARRANGE_V = 0,
		JOB_ARRANGE_H,
		JOB_ADD_BLOCK,
		JOB_CONTINUE,
	};
	
	public JOB_TYPE	m_job;
	
	public Job() {}
	
	public Job( JOB_TYPE job )
	{
		m_job = job;
	}
}

public class JobList
{
	public Queue<Job>	m_list = new Queue<Job>();
	
	public JobList() {}
	
	public void Clear()
	{
		m_list.Clear();
	}
	
	public void AddJob( Job.JOB_TYPE job )
	{
		Job	info = new Job(job);
		m_list.Enqueue(info);
	}

	public Job.JOB_TYPE GetJob()
	{
		if( m_list.Count <= 0 )
			return Job.JOB_TYPE.JOB_NONE;
		
		return m_list.Peek().m_job;
	}
	
	public void Dequeue()
	{
		if( m_list.Count <= 0 )	return;
		
		m_list.Dequeue();
	}
}
