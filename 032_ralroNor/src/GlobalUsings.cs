global using eTimeMate;
