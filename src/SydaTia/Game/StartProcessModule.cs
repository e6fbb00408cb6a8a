/*
 * Defines the game's startup steps and the order they are queued in: environment setup, table
 * loading, module creation, then login. Each step is an ExecuteNode that sets isFinish when its
 * work is done. Most steps finish inside OnBegin. Table loading stays unfinished until the table
 * module reports that its tables are loaded.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class InitEnvironmentNode : ExecuteNode
    {
        public InitEnvironmentNode()
        {
        }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            TMonoSingleton<ResMgr>.S.InitResMgr();

            AppConfig.S.InitAppConfig();

            // 随机数种子;
            RandomHelper.seed = (int)System.DateTime.Now.Ticks;

            isFinish = true;
        }
    }

    public class InitModuleNode : ExecuteNode
    {
        public InitModuleNode()
        {
        }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            TSingleton<AdsMgr>.S.InitAllAdData();
            GameMgr.S.AddCom<UIDataModule>();
            GameMgr.S.AddCom<InputModule>();
            GameMgr.S.AddCom<CommonResModule>();
            GameMgr.S.AddCom<GuideModule>();

            // Color
            TSingleton<ColorModule>.S.Init();

            TSingleton<SignSystem>.S.InitSignSystem();

            //防破解

            TSingleton<SecurityMgr>.S.DoSecurityChecker();

            // PC事件；
            TSingleton<PurchaseModule>.S.Init();

            isFinish = true;
        }
    }

    public class LoadTableNode : ExecuteNode
    {
        private TableModule m_TableModule = null;
        public LoadTableNode()
        {
        }

        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + GetType().Name);
            // The added module is kept in a field so that OnExecute can poll its load state.
            m_TableModule = GameMgr.S.AddCom<TableModule>();
        }

        public override void OnExecute()
        {
            // The node stays unfinished for as long as isTableLoadFinish is false, so it may take
            // many OnExecute calls to complete.
            isFinish = m_TableModule.isTableLoadFinish;
        }
    }

    public class LoginNode : ExecuteNode
    {
        public LoginNode()
        {
        }

        /// <summary>
        /// Login only logs the node name and completes on its first execution.
        /// </summary>
        public override void OnExecute()
        {
            Log.i("ExecuteNode:" + GetType().Name);

            isFinish = true;
        }
    }

    public class StartProcessModule : AbstractStartProcess
    {
        public StartProcessModule() : base()
        {
        }

        /// <summary>
        /// Append order is the step order, so table loading is queued before module initialization
        /// and login comes last.
        /// </summary>
        protected override void InitExechuteContainer()
        {
            Append(new InitEnvironmentNode());
            Append(new LoadTableNode());
            Append(new InitModuleNode());
            Append(new LoginNode());
        }
    }
}
