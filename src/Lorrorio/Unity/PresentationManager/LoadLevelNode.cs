/*
 * Flow node that loads the scene named in _levelName, either replacing the open scenes or adding
 * to them, then leaves through Exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class LoadLevelNode : FlowNode
    {
        public enum Ports
        {
            Enter,
            Exit,
        }

        [SerializeField]
        private bool _async;
        [SerializeField]
        private bool _additive;
        [SerializeField]
        private string _levelName;

        protected override IEnumerator<FlowNodeExecutionStatus> ExecuteInternal(int portId)
        {
            var status = new FlowNodeExecutionStatus(this);
            while (true)
            {
                yield return status.SetReady();
                if (_async)
                {
                    AsyncOperation operation;
                    // Additive mode keeps the currently loaded scenes; otherwise, the default
                    // single mode unloads them.
                    if (_additive)
                        operation = SceneManager.LoadSceneAsync(_levelName, LoadSceneMode.Additive);
                    else
                        operation = SceneManager.LoadSceneAsync(_levelName);

                    // In async mode, the node waits on the AsyncOperation before reaching Exit.
                    yield return status.SetWait(operation);
                }
                else
                {
                    // This branch also starts an asynchronous load but does not wait for it, so
                    // Exit is reached while the scene is still loading.
                    if (_additive)
                        SceneManager.LoadSceneAsync(_levelName, LoadSceneMode.Additive);
                    else
                        SceneManager.LoadSceneAsync(_levelName);
                }
                yield return Next(status, (int)Ports.Exit);

            }
        }
    }

}
