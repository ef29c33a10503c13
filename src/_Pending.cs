public enum MissionState { A }
